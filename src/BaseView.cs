/*
 * Preloads a view's textures and sprites and frees them when the view is destroyed. StartPreLoad
 * starts one LoadAsset coroutine per entry in preLoadTextures, reading from Resources or
 * downloading from ResManager.streamingAssetPath into this instance's dictionaries. The last
 * coroutine to finish calls PreLoadComplete, which raises OnPreloaded. Downloads are registered in
 * BasePageManager.downloaded, so OnDestroy, freeing through BasePageManager.Free, destroys them
 * while Resources assets are unloaded. Separate coroutines download one texture on demand,
 * optionally replacing a SpriteRenderer's sprite, and DelayCallBack runs an action after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using UnityEngine;

public class BaseView : MonoBehaviour
{
    /// <summary>
    /// 加载过的Sprite字典，以相对路径作为Key，不存在则置为null
    /// </summary>
    public Dictionary<string, Sprite> loadedSprite = new Dictionary<string, Sprite>();

    /// <summary>
    /// 加载过的Texture2D字典，以相对路径作为Key，不存在则置为null
    /// </summary>
    public Dictionary<string, Texture2D> loadedTexture2D = new Dictionary<string, Texture2D>();

   

    [Header("预加载的资源")]
    /// <summary>
    /// 预加载的纹理
    /// </summary>
    public BasePageManager.Asset[] preLoadTextures;

    /// <summary>
    /// 预加载当前纹理序号
    /// </summary>
    int m_loadIndex;

    /// <summary>
    /// Set from preLoadTextures.Length. The LoadAsset coroutine whose increment of m_loadIndex
    /// reaches this value finishes preloading.
    /// </summary>
    int m_loadTotal;

    bool m_IsPreLoaded;


    public bool isPreloaded {
        get { return m_IsPreLoaded; }
    }

    /// <summary>
    /// 预处理加载完成时触发
    /// </summary>
    public event Action OnPreloaded;

    /// <summary>
    /// 开始预加载
    /// </summary>
    public virtual void StartPreLoad()
    {
        // With nothing listed, PreLoadComplete and OnPreloaded run synchronously inside
        // StartPreLoad, so handlers must be subscribed before the call.
        if (preLoadTextures != null && preLoadTextures.Length > 0)
        {
            m_loadTotal = preLoadTextures.Length;
            foreach (BasePageManager.Asset asset in preLoadTextures)
            {
                StartCoroutine(LoadAsset(asset));
            }
        }
        else
        {
            PreLoadComplete();
        }

       
    }

    /// <summary>
    /// 加载资源
    /// </summary>
    IEnumerator LoadAsset(BasePageManager.Asset asset)
    {
        if (asset.folder == BasePageManager.AssetPath.Resources)
        {
            switch (asset.type)
            {
                case BasePageManager.AssetType.Sprite:
                  
                        // Paths that are already present, including ones stored as null, are
                        // skipped.
                        if (!loadedSprite.ContainsKey(asset.path))
                        {
                            ResourceRequest rr = Resources.LoadAsync<Sprite>(asset.path);
                            yield return rr;
                            if (rr.isDone)
                            {
                                loadedSprite[asset.path] = (rr.asset as Sprite);
                            }
                        }
               
                    break;
                    
                case BasePageManager.AssetType.Texture2D:
           
                        if (!loadedTexture2D.ContainsKey(asset.path))
                        {
                            ResourceRequest rr = Resources.LoadAsync<Texture2D>(asset.path);
                            yield return rr;
                            if (rr.isDone)
                            {
                                loadedTexture2D[asset.path] = (rr.asset as Texture2D);
                            }
                        }

                    break;
                    
                case BasePageManager.AssetType.Sprites:
                    
                        // Sprites are keyed path/name, for example "fx/sheet/spark", while the
                        // bare path in loadedTexture2D marks the sheet as loaded.
                        if (!loadedTexture2D.ContainsKey(asset.path))
                        {
                            Sprite[] sps = Resources.LoadAll<Sprite>(asset.path);
                            for (int i = 0; i < sps.Length; i++)
                            {
                                loadedSprite[asset.path + "/" + sps[i].name] = sps[i];
                            }
                            // Null when the path holds no sprites.
                            loadedTexture2D[asset.path] = sps.Length > 0 ? sps[0].texture : null;
                        }
                       
                    break;

                default:
                    break;
            }
            // Counted even when the asset was skipped or missing.
            m_loadIndex++;
        }
        else
        {
            // The download is skipped only when the path is already in the dictionary for the
            // asset's type.
            bool check = true;
          
                if (asset.type == BasePageManager.AssetType.Texture2D)
                {
                    if (loadedTexture2D.ContainsKey(asset.path))
                    {
                        check = false;
                    }
                }
                else if (asset.type == BasePageManager.AssetType.Sprite)
                {
                    if (loadedSprite.ContainsKey(asset.path))
                    {
                        check = false;
                    }
                }

            if (check)
            {
                WWW www = new WWW(ResManager.streamingAssetPath + asset.path);
                yield return www;
                if (www.error == null || www.error.Length == 0)
                {
                    switch (asset.type)
                    {
                        case BasePageManager.AssetType.Sprite:
                        case BasePageManager.AssetType.Texture2D:
                            Texture2D tex = null;
                            if (asset.readable)
                            {
                                tex = www.texture;
                            }
                            else
                            {
                                tex = www.textureNonReadable;
                            }
                            tex.wrapMode = asset.warpMode == BasePageManager.Wrap.Clamp ? TextureWrapMode.Clamp : TextureWrapMode.Repeat;
                            tex.filterMode = FilterMode.Bilinear;
                            // Registered in the shared set so BasePageManager.Free destroys the
                            // texture instead of unloading it as a Resources asset.
                            BasePageManager.downloaded.Add(tex);
                           
                                loadedTexture2D[asset.path] = tex;

                            if (asset.type == BasePageManager.AssetType.Sprite)
                            {
                                // The sprite covers the whole texture at 100 pixels per unit, so
                                // it passes the full-size test in OnDestroy.
                                Sprite sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), asset.pivot, 100f, 0, asset.meshType);
                                BasePageManager.downloaded.Add(sp);
                                
                                    loadedSprite[asset.path] = sp;
                                
                            }
                            break;
                    }
                }
                else
                {
                    // On failure nothing is stored, and the asset still counts toward the total.
                    print(www.error);
                }
                www.Dispose();
            }
            m_loadIndex++;
        }

        // Example: with 2 assets, the second to finish sets m_loadIndex to 2, waits 0.1 s and then
        // completes.
        if (m_loadIndex == m_loadTotal)
        {
            yield return new WaitForSeconds(0.1f);
            PreLoadComplete();
        }
        else
        {
            yield return new WaitForEndOfFrame();
        }
    }

    protected virtual void PreLoadComplete() {
        m_IsPreLoaded = true;
       
        // Null when nothing has subscribed.
        if(OnPreloaded != null) {
            OnPreloaded();
        }
    }

    /// <summary>
    /// Sprites are freed before textures, and only sprites covering their whole texture, as in
    /// BasePageManager.DestroyLoaded.
    /// </summary>
    protected virtual void OnDestroy()
    {
        foreach (var s in loadedSprite.Values)
        {
            if (s != null)
            {
                if (s.textureRect.width == s.texture.width && s.textureRect.height == s.texture.height)
                {
                    BasePageManager.Free(s);
                }
            }
        }

        foreach (var t in loadedTexture2D.Values)
        {
            if (t != null)
            {
                BasePageManager.Free(t);
            }
        }

        loadedSprite.Clear();
        loadedTexture2D.Clear();
    }

    /// <summary>
    /// 加载新贴图并替换旧贴图
    /// </summary>
    protected IEnumerator LoadSpriteAndReplace(string url, SpriteRenderer sr, Action<Texture2D> callBack = null)
    {
        // Downloads url relative to ResManager.streamingAssetPath and swaps the result into sr as
        // a centered FullRect sprite. callBack gets the new texture, or null on error.
        WWW www = new WWW(ResManager.streamingAssetPath + url);
        yield return www;
        if (www.isDone)
        {
            if (sr)
            {
                //释放当前显示贴图
                if (sr.sprite && !sr.sprite.packed && sr.sprite.texture)
                {
                    // With allowDestroyingAssets set to false, Unity refuses to destroy project
                    // assets here, so only runtime-created objects are removed.
                    DestroyImmediate(sr.sprite.texture, false);
                    DestroyImmediate(sr.sprite, false);
                }
                else
                {
                    sr.sprite = null;
                }
            }
            if (www.error == null || www.error.Length == 0)
            {
                //获取新贴图
                Texture2D tex = www.textureNonReadable;
                tex.wrapMode = TextureWrapMode.Clamp;
                if (sr)
                {
                    sr.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one * 0.5f, 100f, 0, SpriteMeshType.FullRect);
                }
                // The texture is named after its url. It is not added to loadedTexture2D or
                // BasePageManager.downloaded, so OnDestroy does not free it.
                tex.name = url;
                if (callBack != null)
                {
                    callBack(tex);
                }
            }
            else if (callBack != null)
            {
                callBack(null);
            }
        }
        www.Dispose();
    }

    /// <summary>
    /// Performs the same download as LoadSpriteAndReplace without touching any renderer. callBack
    /// receives a clamped, non-readable texture named after url, or null on error.
    /// </summary>
    protected IEnumerator LoadTexture(string url, Action<Texture2D> callBack = null)
    {
        WWW www = new WWW(ResManager.streamingAssetPath + url);
        yield return www;
        if (www.isDone)
        {
            if (www.error == null || www.error.Length == 0)
            {
                Texture2D tex = www.textureNonReadable;
                tex.wrapMode = TextureWrapMode.Clamp;
                tex.name = url;
                if (callBack != null)
                {
                    callBack(tex);
                }
            }
            else if (callBack != null)
            {
                callBack(null);
            }
        }
        www.Dispose();
    }
    /// <summary>
    /// WaitForSeconds uses scaled time, so with Time.timeScale at 0 the callback does not run until
    /// time resumes.
    /// </summary>
    protected IEnumerator DelayCallBack(float delay, Action callBack)
    {
        yield return new WaitForSeconds(delay);
        if (callBack != null)
        {
            callBack();
        }
    }
}
