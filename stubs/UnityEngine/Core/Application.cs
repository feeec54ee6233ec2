// Stand-in for UnityEngine's Application (a headless player: not the editor; the network counts as reachable, the stores behind it are stand-ins).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isEditor { get { return false; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(dataPath, "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>Prints "[url] &lt;url&gt;".</summary>
        public static void OpenURL(string url) { Headless.Log("[url] " + url); }
    }
}
