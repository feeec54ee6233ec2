/*
 * Preloads the textures and sprites a page needs and frees them later. StartPreLoad starts one
 * LoadAsset coroutine per configured asset, reading from Resources or downloading from
 * ResManager.streamingAssetPath. The results go into static dictionaries shared by all managers:
 * the loaded ones for ordinary assets and the cached ones for assets flagged cache. Texture
 * loading and DynamicAsset.Init each set a flag, and PreLoadComplete, which starts background
 * music, runs once both are set. OnDestroy frees the loaded dictionaries through Free, which
 * destroys downloaded objects and unloads Resources ones; only DestroyCached frees the cached
 * dictionaries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BasePageManager : MonoBehaviour {
    /// <summary>
    /// 加载过的Sprite字典，以相对路径作为Key，不存在则置为null
    /// </summary>
    public static Dictionary<string, Sprite> loadedSprite = new Dictionary<string, Sprite>();

    /// <summary>
    /// 加载过的Texture2D字典，以相对路径作为Key，不存在则置为null
    /// </summary>
    public static Dictionary<string, Texture2D> loadedTexture2D = new Dictionary<string, Texture2D>();

    /// <summary>
    /// These use the same keys as loadedSprite and loadedTexture2D, but hold assets with cache set.
    /// DestroyLoaded leaves them alone, so they outlive OnDestroy until DestroyCached is called.
    /// </summary>
    public static Dictionary<string, Sprite> cachedSprite = new Dictionary<string, Sprite>();
    public static Dictionary<string, Texture2D> cachedTexture2D = new Dictionary<string, Texture2D>();

    /// <summary>
    /// Textures and sprites made here and in BaseView from downloads. Only these are destroyed
    /// when freed; assets from Resources are unloaded, since Unity refuses to destroy an asset.
    /// </summary>
    public static HashSet<UnityEngine.Object> downloaded = new HashSet<UnityEngine.Object>();

    public static void Free(UnityEngine.Object asset)
    {
        // Remove returns true only for registered objects, so each downloaded object is also
        // dropped from the set before it is destroyed.
        if (downloaded.Remove(asset))
        {
            UnityEngine.Object.DestroyImmediate(asset);
        }
        else
        {
            Resources.UnloadAsset(asset);
        }
    }

    /// <summary>
    /// 随后继续场景时，需要使用到的数据
    /// </summary>
    public static Dictionary<string, object> sharedData = new Dictionary<string, object>();

    public AudioClip bgMusic;

    [Header("预加载的资源")]
    /// <summary>
    /// 预加载的纹理
    /// </summary>
    public Asset[] preLoadTextures;

    /// <summary>
    /// 预加载当前纹理序号
    /// </summary>
    int m_loadIndex;

    /// <summary>
    /// StartPreLoad sets this to preLoadTextures.Length. Each LoadAsset coroutine raises
    /// m_loadIndex by one, and the coroutine that reaches this total ends texture preloading.
    /// </summary>
    int m_loadTotal;

    bool m_preLoaded;

    public bool preLoaded {
        get { return m_preLoaded; }
    }

    public DynamicAsset[] dynamicAssets;
    
    /// <summary>
    /// Both flags must be true before PreLoadComplete runs; whichever part finishes second triggers
    /// it.
    /// </summary>
    bool m_TexturePreloadComplete;
    bool m_DynamicAssetPreloadComplete;
    


    /// <summary>
    /// 开始预加载
    /// </summary>
    public virtual void StartPreLoad()
    {
        // With no assets listed, the texture half counts as done at once.
        if (preLoadTextures != null && preLoadTextures.Length > 0)
        {
            m_loadTotal = preLoadTextures.Length;
            // All coroutines start together and may finish in any order.
            foreach (Asset asset in preLoadTextures)
            {
                StartCoroutine(LoadAsset(asset));
            }
        }
        else
        {
            TexturePreloadComplete();
        }
        
        if (dynamicAssets != null && dynamicAssets.Length > 0)
        {
            // Only the first entry's active state is checked: if it is inactive, DynamicAsset.Init
            // is skipped for the whole array.
            if (!dynamicAssets[0].gameObject.activeSelf)
            {
                DynamicAssetPreloadComplete();
                return;
            }
            // The progress callback is empty, so only completion is used.
            DynamicAsset.Init(dynamicAssets, () =>
            {
                DynamicAssetPreloadComplete();
            }, progress => {
            });
        }
        else
        {
            DynamicAssetPreloadComplete();
        }
    }

    /// <summary>
    /// The given assets go before the existing ones, and the caller's list is itself extended. Call
    /// this before StartPreLoad, which reads the array and its length.
    /// </summary>
    public void AddPreloadAssets(List<Asset> assets) {
        assets.AddRange(preLoadTextures);
        preLoadTextures = assets.ToArray();
    }

    /// <summary>
    /// 加载资源
    /// </summary>
    IEnumerator LoadAsset(Asset asset)
    {
        if (asset.folder == AssetPath.Resources)
        {
            switch (asset.type)
            {
                case AssetType.Sprite:
                    if (asset.cache)
                    {
                        // A path that is already present, even with a null value, is not loaded
                        // again. Because the dictionaries are static, each path loads once across
                        // every manager.
                        if (!cachedSprite.ContainsKey(asset.path))
                        {
                            ResourceRequest rr = Resources.LoadAsync<Sprite>(asset.path);
                            yield return rr;
                            if (rr.isDone)
                            {
                                cachedSprite[asset.path] = (rr.asset as Sprite);
                            }
                        }
                    }
                    else
                    {
                        if (!loadedSprite.ContainsKey(asset.path))
                        {
                            ResourceRequest rr = Resources.LoadAsync<Sprite>(asset.path);
                            yield return rr;
                            if (rr.isDone)
                            {
                                loadedSprite[asset.path] = (rr.asset as Sprite);
                            }
                        }
                    }
                    break;
                    
                case AssetType.Texture2D:
                    if (asset.cache)
                    {
                        if (!cachedTexture2D.ContainsKey(asset.path))
                        {
                            ResourceRequest rr = Resources.LoadAsync<Texture2D>(asset.path);
                            yield return rr;
                            if (rr.isDone)
                            {
                                cachedTexture2D[asset.path] = (rr.asset as Texture2D);
                            }
                        }
                    }
                    else
                    {
                        if (!loadedTexture2D.ContainsKey(asset.path))
                        {
                            ResourceRequest rr = Resources.LoadAsync<Texture2D>(asset.path);
                            yield return rr;
                            if (rr.isDone)
                            {
                                loadedTexture2D[asset.path] = (rr.asset as Texture2D);
                            }
                        }
                    }
                    break;
                    
                case AssetType.Sprites:
                    if (asset.cache)
                    {
                        // For a sheet, the bare path in the texture dictionary marks it as loaded.
                        // Example: path "ui/icons" holding sprites a and b gives sprite keys
                        // "ui/icons/a" and "ui/icons/b", plus texture key "ui/icons" pointing at
                        // a's texture.
                        if (!cachedTexture2D.ContainsKey(asset.path))
                        {
                            Sprite[] sps = Resources.LoadAll<Sprite>(asset.path);
                            for(int i=0; i<sps.Length; i++) {
                                cachedSprite[asset.path + "/" + sps[i].name] = sps[i];
                            }
                            // If nothing is found at the path, null is stored under it.
                            cachedTexture2D[asset.path] = sps.Length > 0 ? sps[0].texture : null;
                        }

                    }
                    else
                    {
                        if (!loadedTexture2D.ContainsKey(asset.path))
                        {
                            Sprite[] sps = Resources.LoadAll<Sprite>(asset.path);
                            for(int i=0; i<sps.Length; i++) {
                                loadedSprite[asset.path + "/" + sps[i].name] = sps[i];
                            }
                            loadedTexture2D[asset.path] = sps.Length > 0 ? sps[0].texture : null;
                        }
                    }
                    break;

                default:
                    break;
            }
            // The index is raised whether or not anything was loaded, so a skipped asset still
            // counts toward the total.
            m_loadIndex++;
        }
        else
        {
            // This stays true, and the file is downloaded, unless the path is already in the
            // dictionary that matches the asset's type and cache flag.
            bool check = true;
            if (asset.cache)
            {
                if (asset.type == AssetType.Texture2D)
                {
                    if (cachedTexture2D.ContainsKey(asset.path))
                    {
                        check = false;
                    }
                }
                else if (asset.type == AssetType.Sprite)
                {
                    if (cachedSprite.ContainsKey(asset.path))
                    {
                        check = false;
                    }
                }
            }
            else
            {
                if (asset.type == AssetType.Texture2D)
                {
                    if (loadedTexture2D.ContainsKey(asset.path))
                    {
                        check = false;
                    }
                }
                else if (asset.type == AssetType.Sprite)
                {
                    if (loadedSprite.ContainsKey(asset.path))
                    {
                        check = false;
                    }
                }
            }

            if (check)
            {
                // The path is appended with no separator, so any separator must already be in one
                // of the two strings.
                WWW www = new WWW(ResManager.streamingAssetPath + asset.path);
                yield return www;
                // A null or empty error string means the download succeeded.
                if (www.error == null || www.error.Length == 0)
                {
                    switch (asset.type)
                    {
                        case AssetType.Sprite:
                        case AssetType.Texture2D:
                            Texture2D tex = null;
                            // textureNonReadable keeps no CPU-side copy of the pixels, so readable
                            // must be set for textures whose pixels are read later.
                            if (asset.readable)
                            {
                                tex = www.texture;
                            }
                            else
                            {
                                tex = www.textureNonReadable;
                            }
                            tex.wrapMode = asset.warpMode == Wrap.Clamp ? TextureWrapMode.Clamp : TextureWrapMode.Repeat;
                            tex.filterMode = FilterMode.Bilinear;
                            // Registering the texture here makes Free destroy it instead of
                            // calling Resources.UnloadAsset.
                            downloaded.Add(tex);
                            if (asset.cache)
                            {
                                cachedTexture2D[asset.path] = tex;
                            }
                            else
                            {
                                loadedTexture2D[asset.path] = tex;
                            }
                            if (asset.type == AssetType.Sprite)
                            {
                                // The sprite spans the whole texture at 100 pixels per unit: a
                                // 512x256 download gives Rect(0,0,512,256), which passes the
                                // full-size test in DestroyLoaded. The texture is also stored
                                // under the same path in the texture dictionary.
                                Sprite sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), asset.pivot, 100f, 0, asset.meshType);
                                downloaded.Add(sp);
                                if (asset.cache)
                                {
                                    cachedSprite[asset.path] = sp;
                                }
                                else
                                {
                                    loadedSprite[asset.path] = sp;
                                }
                            }
                            break;
                    }
                }
                else
                {
                    // On error nothing is stored, so a later preload of the same path tries again.
                    print(www.error);
                }
                www.Dispose();
            }
            m_loadIndex++;
        }

        // Example: with 3 assets, the coroutine whose increment makes m_loadIndex 3 waits 0.1 s
        // and then marks textures done; the other coroutines end after one more frame.
        if (m_loadIndex == m_loadTotal)
        {
            yield return new WaitForSeconds(0.1f);
            TexturePreloadComplete();
        }
        else
        {
            yield return new WaitForEndOfFrame();
        }
    }

    protected virtual void TexturePreloadComplete()
    {
        m_TexturePreloadComplete = true;
        if (m_DynamicAssetPreloadComplete && m_TexturePreloadComplete)
        {
            PreLoadComplete();
        }
    }
    protected virtual void DynamicAssetPreloadComplete()
    {
        m_DynamicAssetPreloadComplete = true;
        if (m_DynamicAssetPreloadComplete && m_TexturePreloadComplete)
        {
            PreLoadComplete();
        }
    }

    protected virtual void PreLoadComplete() {
        m_preLoaded = true;

        // No music plays when bgMusic is unset.
        if(bgMusic) {
            AudioManager.Instance.PlayBgMusic(bgMusic, true);
        }
    }

    /// <summary>
    /// 显示预加载资源
    /// </summary>
    protected virtual void displayPreLoadTextures()
    {
    }


    protected virtual void OnDestroy()
    {
        // The loaded dictionaries are static, so destroying any one manager frees the loaded
        // assets of all of them.
        DestroyLoaded();
    }

    public void DestroyLoaded()
    {
        foreach (var s in loadedSprite.Values)
        {
            if (s != null)
            {
                // Only sprites covering their whole texture are freed. Atlas slices are left
                // alone because other sprites share their texture.
                if (s.textureRect.width == s.texture.width && s.textureRect.height == s.texture.height)
                {
                    Free(s);
                }
            }
        }

        foreach (var t in loadedTexture2D.Values)
        {
            if (t != null)
            {
                // Frees the textures behind full-size sprites too, so sprites made from them
                // must be freed first, as the loop above does.
                Free(t);
            }
        }

        // The dictionaries are cleared after freeing, so later lookups reload instead of finding
        // destroyed objects.
        loadedSprite.Clear();
        loadedTexture2D.Clear();
    }
    /// <summary>
    /// Frees resident assets in the same order as DestroyLoaded: full-size sprites before every
    /// texture.
    /// </summary>
    public void DestroyCached()
    {

        foreach (var s in cachedSprite.Values)
        {
            if (s != null)
            {
                if (s.textureRect.width == s.texture.width && s.textureRect.height == s.texture.height)
                {
                    Free(s);
                }
            }
        }

        foreach (var t in cachedTexture2D.Values)
        {
            if (t != null)
            {
                Free(t);
            }
        }

        cachedSprite.Clear();
        cachedTexture2D.Clear();
    }

    /// <summary>
    /// One preload entry: where the asset lives, what to build from it, and whether it stays cached
    /// across OnDestroy.
    /// </summary>
    [Serializable]
    public class Asset
    {
        public string path;//相对路径
        public AssetPath folder = AssetPath.StreamingAssets;
        public AssetType type;
        /// <summary>
        /// 图片pivot，默认居中
        /// </summary>
        public Vector2 pivot = Vector2.one * 0.5f;
        public SpriteMeshType meshType;
        /// <summary>
        /// 贴图是否可读
        /// </summary>
        public bool readable = false;
        /// <summary>
        /// 是否常驻
        /// </summary>
        public bool cache = false;
        /// <summary>
        /// Applied only to downloaded textures; textures from Resources keep their import settings.
        /// </summary>
        public Wrap warpMode = Wrap.Clamp;
    }

    public enum AssetPath { StreamingAssets, Resources }
    public enum AssetType { Sprite, Texture2D, Sprites }
    public enum Wrap { Clamp, Repeat }
}
