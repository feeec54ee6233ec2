// Stand-in-only handle for hosts and tests (not in Unity): scene/prefab builders, frame stepping, world reset.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Headless
    {
        /// <summary>Every printed line goes through here.</summary>
        public static Action<string> Log = Console.WriteLine;

        /// <summary>LogError/LogException messages and caught exceptions, in order.</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>The fixed frame step, in seconds.</summary>
        public static float FrameTime = 1f / 30f;

        static string s_PlayerPrefsPath;

        /// <summary>Where PlayerPrefs are kept; default &lt;persistentDataPath&gt;/playerprefs.txt.</summary>
        public static string PlayerPrefsPath
        {
            get { return s_PlayerPrefsPath ?? Path.Combine(Application.persistentDataPath, "playerprefs.txt"); }
            set
            {
                s_PlayerPrefsPath = value;
                PlayerPrefs.Reload();
            }
        }

        /// <summary>Other stand-ins clear their static state here.</summary>
        public static event Action OnReset;

        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static bool s_InFrame;

        /// <summary>A fresh world: every object destroyed at once (DontDestroyOnLoad ones too), coroutines, pending
        /// destroys and loads and Errors cleared, Time at 0 with timeScale 1, Random reseeded, PlayerPrefs reloaded
        /// from PlayerPrefsPath, OnReset raised. Scene and prefab registrations are kept (prefabs are rebuilt on
        /// their next Load).</summary>
        public static void Reset()
        {
            Lifecycle.Reset();
            Coroutines.Reset();
            SceneManager.ResetState();
            Resources.ResetState();
            Time.Reset();
            Random.Reseed();
            PlayerPrefs.Reload();
            s_InFrame = false;
            if (OnReset != null)
            {
                foreach (Action handler in OnReset.GetInvocationList())
                {
                    try
                    {
                        handler();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            Errors.Clear();
        }

        public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }
        internal static Action SceneBuilder(string name)
        {
            Action build;
            return s_Scenes.TryGetValue(name, out build) ? build : null;
        }

        /// <summary>The builder runs once, as an asset, on the first Resources.Load of the path.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build) { Resources.RegisterPrefab(path, build); }

        /// <summary>An asset for Resources.Load/LoadAll at that path; a path may hold several (e.g. a sprite sheet).</summary>
        public static void RegisterAsset(string path, Object asset) { Resources.RegisterAsset(path, asset); }

        /// <summary>Loads a scene at once (the host's start).</summary>
        public static void LoadScene(string name) { SceneManager.LoadNow(name); }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Steps frames until `seconds` of unscaled time have passed.</summary>
        public static void Wait(float seconds)
        {
            double start = Time.unscaledTimeAsDouble;
            while (Time.unscaledTimeAsDouble - start < seconds - 1e-6) Frame();
        }

        /// <summary>Every scene object, depth-first pre-order, roots in order, inactive and DontDestroyOnLoad
        /// ones included (prefab assets are not in the scene).</summary>
        public static IEnumerable<GameObject> SceneObjects() { return Lifecycle.SceneList(); }

        /// <summary>Pointer input, implemented by the UI stand-in; called each frame before Update.</summary>
        static partial void ProcessInput();

        /// <summary>One frame, in Unity's order.</summary>
        static void Frame()
        {
            if (s_InFrame)
            {
                Debug.LogError("Headless.Step called from inside a frame");
                return;
            }
            s_InFrame = true;
            try
            {
                Time.Advance(FrameTime);
                Lifecycle.RunStarts();
                try
                {
                    ProcessInput();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                Lifecycle.RunUpdate(false);
                Coroutines.RunWaiting();
                Lifecycle.RunUpdate(true);
                Coroutines.RunEndOfFrame();
                Lifecycle.RunDestroys();
                SceneManager.RunPendingLoad();
            }
            finally
            {
                s_InFrame = false;
            }
        }
    }
}
