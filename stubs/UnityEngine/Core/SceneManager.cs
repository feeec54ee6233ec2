// Stand-in for UnityEngine.SceneManagement: scenes are built by registered builders (see Headless).
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string m_Name;
        internal Scene(string name) { m_Name = name; }
        public string name { get { return m_Name ?? ""; } }
    }

    public static class SceneManager
    {
        static string s_Active = "";
        static string s_Pending;

        public static Scene GetActiveScene() { return new Scene(s_Active); }

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            s_Pending = sceneName;
        }

        internal static void RunPendingLoad()
        {
            if (s_Pending == null) return;
            string name = s_Pending;
            s_Pending = null;
            LoadNow(name);
        }

        /// <summary>Destroys the scene's roots (not DontDestroyOnLoad ones), prints "[scene] name" and runs the
        /// registered builder; Awake/OnEnable then run for the new objects, Start on the next frame.</summary>
        internal static void LoadNow(string name)
        {
            foreach (Transform root in Lifecycle.Roots.ToArray())
                if (Object.IsAlive(root) && !root.m_GameObject.m_DontDestroyOnLoad) Lifecycle.DestroyNow(root.m_GameObject);
            Headless.Log("[scene] " + name);
            s_Active = name;
            Action build = Headless.SceneBuilder(name);
            if (build == null)
            {
                Headless.Log("[scene] " + name + ": no builder");
                return;
            }
            Lifecycle.RunBuilder(() => { build(); return null; }, false);
        }

        internal static void ResetState()
        {
            s_Active = "";
            s_Pending = null;
        }
    }
}
