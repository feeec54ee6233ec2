using UnityEngine;

/// <summary>
/// Locations of the game's loose resources.
/// </summary>
public static class ResManager
{
    /// <summary>
    /// URL prefix of the StreamingAssets folder for WWW, ending in a separator, so a relative path
    /// can be appended: "file://.../StreamingAssets/". A path that already carries a scheme (the
    /// "jar:file://" form on Android) is used as it is.
    /// </summary>
    public static string streamingAssetPath
    {
        get
        {
            string path = Application.streamingAssetsPath;
            if (!path.Contains("://"))
            {
                path = "file://" + path;
            }
            return path + "/";
        }
    }
}
