// Stand-in for UnityEngine.SceneManagement: scenes are built by registered builders (see Headless).
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string m_Name;
        internal Scene(string name) { m_Name = name; }
        public string name { get { return m_Name ?? ""; } }
        public bool IsValid() { return !string.IsNullOrEmpty(m_Name); }
    }

    public static class SceneManager
    {
        static string s_Active = "";
        static string s_Pending;
        static AsyncOperation s_PendingOp;

        public static Scene GetActiveScene() { return new Scene(s_Active); }

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            s_Pending = sceneName;
            s_PendingOp = null;
        }

        /// <summary>Loads at the end of the frame (once allowSceneActivation is true); the operation is then done.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            s_Pending = sceneName;
            s_PendingOp = op;
            return op;
        }

        internal static void RunPendingLoad()
        {
            if (s_Pending == null) return;
            if (s_PendingOp != null && !s_PendingOp.allowSceneActivation)
            {
                s_PendingOp.m_Progress = 0.9f;
                return;
            }
            string name = s_Pending;
            AsyncOperation op = s_PendingOp;
            s_Pending = null;
            s_PendingOp = null;
            LoadNow(name);
            if (op != null) op.m_Done = true;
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
            s_PendingOp = null;
        }
    }
}
