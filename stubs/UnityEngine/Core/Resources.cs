// Stand-in for UnityEngine's Resources: registered prefabs/assets, Resources/ text files, blank art/sound placeholders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Func<GameObject>> s_PrefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        static readonly List<KeyValuePair<string, Object>> s_Assets = new List<KeyValuePair<string, Object>>();
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly string[] s_TextExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };
        static readonly string[] s_PlaceholderTypes = { "UnityEngine.Sprite", "UnityEngine.Texture2D", "UnityEngine.AudioClip", "UnityEngine.Material" };

        /// <summary>Stand-in hook: makes the blank placeholder of a type for a path (the media stand-in may set it);
        /// without it the type's parameterless constructor is used.</summary>
        internal static Func<Type, string, Object> PlaceholderFactory;

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>A registered prefab (its root, or the root's component of the type), else a registered asset,
        /// else a TextAsset file, else a placeholder Sprite/Texture2D/AudioClip/Material, else null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            path = Normalize(path);

            GameObject prefab = Prefab(path);
            if (prefab != null)
            {
                if (type.IsInstanceOfType(prefab)) return prefab;
                if (typeof(Component).IsAssignableFrom(type) || type.IsInterface)
                {
                    Component c = prefab.GetComponent(type);
                    if (c != null) return c;
                }
            }
            foreach (KeyValuePair<string, Object> p in s_Assets)
                if (p.Key == path && type.IsInstanceOfType(p.Value) && Object.IsAlive(p.Value)) return p.Value;
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                TextAsset text = Text(path);
                if (text != null) return text;
            }
            if (Array.IndexOf(s_PlaceholderTypes, type.FullName) >= 0) return Placeholder(type, path);
            return null;
        }

        /// <summary>Done on the next frame, with asset null when nothing is there.</summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest request = new ResourceRequest();
            request.m_Asset = Load(path, type);
            request.m_DoneFrame = Time.frameCount + 1;
            return request;
        }

        /// <summary>The registered assets of the type at or under the path; empty when there are none.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in All(path, typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        static List<Object> All(string path, Type type)
        {
            path = Normalize(path ?? "");
            List<Object> list = new List<Object>();
            foreach (KeyValuePair<string, Object> p in s_Assets)
            {
                bool under = path.Length == 0 || p.Key == path || p.Key.StartsWith(path + "/", StringComparison.Ordinal);
                if (under && type.IsInstanceOfType(p.Value) && Object.IsAlive(p.Value)) list.Add(p.Value);
            }
            return list;
        }

        // ---- registration (through Headless) ----

        internal static void RegisterPrefab(string path, Func<GameObject> build)
        {
            path = Normalize(path);
            s_PrefabBuilders[path] = build;
            s_Prefabs.Remove(path);
        }

        internal static void RegisterAsset(string path, Object asset) { s_Assets.Add(new KeyValuePair<string, Object>(Normalize(path), Asset(asset))); }

        /// <summary>Headless, an asset holds no memory to free: it stays loaded and usable.</summary>
        public static void UnloadAsset(Object assetToUnload) { }

        /// <summary>Marks an asset, and a sprite's texture with it, as one that Destroy refuses.</summary>
        static Object Asset(Object asset)
        {
            asset.m_IsAsset = true;
            Sprite sprite = asset as Sprite;
            if (sprite != null && sprite.texture != null) sprite.texture.m_IsAsset = true;
            return asset;
        }

        /// <summary>Built prefabs and cached files/placeholders are dropped; registrations stay.</summary>
        internal static void ResetState()
        {
            s_Prefabs.Clear();
            s_Cache.Clear();
        }

        // ---- sources ----

        static GameObject Prefab(string path)
        {
            GameObject prefab;
            if (s_Prefabs.TryGetValue(path, out prefab) && Object.IsAlive(prefab)) return prefab;
            Func<GameObject> build;
            if (!s_PrefabBuilders.TryGetValue(path, out build)) return null;
            prefab = Lifecycle.RunBuilder(build, true);
            if (!Object.IsAlive(prefab)) return null;
            s_Prefabs[path] = prefab;
            return prefab;
        }

        static TextAsset Text(string path)
        {
            Object cached;
            string key = "TextAsset:" + path;
            if (s_Cache.TryGetValue(key, out cached) && Object.IsAlive(cached)) return (TextAsset)cached;
            string root = Path.Combine(AppContext.BaseDirectory, "Resources");
            foreach (string ext in s_TextExtensions)
            {
                string file = Path.Combine(root, path + ext);
                if (!File.Exists(file)) continue;
                TextAsset text = (TextAsset)Asset(new TextAsset(File.ReadAllBytes(file)));
                text.name = FileName(path);
                s_Cache[key] = text;
                return text;
            }
            return null;
        }

        static Object Placeholder(Type type, string path)
        {
            Object cached;
            string key = type.FullName + ":" + path;
            if (s_Cache.TryGetValue(key, out cached) && Object.IsAlive(cached)) return cached;
            Object o = PlaceholderFactory != null ? PlaceholderFactory(type, path) : null;
            if (o == null) o = (Object)Activator.CreateInstance(type);
            o.name = path;
            Asset(o);
            s_Cache[key] = o;
            return o;
        }

        static string FileName(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash < 0 ? path : path.Substring(slash + 1);
        }

        static string Normalize(string path) { return path.Replace('\\', '/').Trim('/'); }
    }
}
