using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A texture loaded at run time from a file instead of being built in: the page's preload calls
/// Init with its list, and each asset with replaceMatTexture swaps its material's main texture
/// for the one loaded from url. Set up by ImageLoadSetting on an armature.
/// </summary>
public class DynamicAsset : MonoBehaviour
{
    public bool replaceMatTexture;
    public Material material;
    /// <summary>
    /// File to load; a relative url is taken from StreamingAssets (ResManager.streamingAssetPath).
    /// </summary>
    public string url;
    /// <summary>
    /// Export setting written by ImageLoadSetting; the page preload loads every listed asset
    /// either way.
    /// </summary>
    public bool autoLoad;

    /// <summary>
    /// Loads the listed assets one after another, reporting progress (0 to 1) after each, then
    /// calls onComplete once. A missing file or an empty list still completes.
    /// </summary>
    public static void Init(DynamicAsset[] assets, Action onComplete, Action<float> onProgress)
    {
        if (assets == null || assets.Length == 0)
        {
            if (onComplete != null)
            {
                onComplete();
            }
            return;
        }
        // The loading runs on its own object, so it does not depend on the assets being active;
        // it belongs to the scene and goes with it.
        var temp = new GameObject("[DynamicAssetLoader]");
        DynamicAsset loader = temp.AddComponent<DynamicAsset>();
        loader.StartCoroutine(loader.LoadAll(assets, onComplete, onProgress));
    }

    IEnumerator LoadAll(DynamicAsset[] assets, Action onComplete, Action<float> onProgress)
    {
        for (int i = 0; i < assets.Length; i++)
        {
            DynamicAsset asset = assets[i];
            if (asset && asset.replaceMatTexture && asset.material && !string.IsNullOrEmpty(asset.url))
            {
                yield return asset.LoadTexture();
            }
            if (onProgress != null)
            {
                onProgress((i + 1) / (float)assets.Length);
            }
        }
        Destroy(gameObject);
        if (onComplete != null)
        {
            onComplete();
        }
    }

    IEnumerator LoadTexture()
    {
        string fullUrl = url.Contains("://") ? url : ResManager.streamingAssetPath + url;
        WWW www = new WWW(fullUrl);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            Texture2D tex = www.textureNonReadable;
            tex.name = url;
            material.mainTexture = tex;
        }
        else
        {
            Debug.LogWarning("DynamicAsset: cannot load " + fullUrl + ": " + www.error);
        }
        www.Dispose();
    }
}
