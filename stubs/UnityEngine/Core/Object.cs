// Stand-in for UnityEngine.Object: names, fake null, Destroy, Instantiate and the Find statics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextInstanceID;

        [NonSerialized] internal bool m_Destroyed;
        /// <summary>Handed out by Resources: Unity refuses to destroy such an asset.</summary>
        [NonSerialized] internal bool m_IsAsset;
        [NonSerialized] internal readonly int m_InstanceID = -(++s_NextInstanceID);
        [NonSerialized] string m_Name = "";

        /// <summary>The newest instance ID handed out (IDs are -1, -2, ...: newer objects have lower IDs).</summary>
        internal static int LastInstanceID { get { return s_NextInstanceID; } }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        public HideFlags hideFlags { get; set; }

        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value ?? ""; }

        public int GetInstanceID() { return m_InstanceID; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override int GetHashCode() { return m_InstanceID; }
        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null) return false;
            return CompareBaseObjects(this, o);
        }

        /// <summary>Alive: a real reference that has not been destroyed.</summary>
        internal static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }

        static bool CompareBaseObjects(Object lhs, Object rhs)
        {
            bool lhsNull = !IsAlive(lhs);
            bool rhsNull = !IsAlive(rhs);
            if (lhsNull && rhsNull) return true;
            if (lhsNull || rhsNull) return false;
            return ReferenceEquals(lhs, rhs);
        }

        public static bool operator ==(Object x, Object y) { return CompareBaseObjects(x, y); }
        public static bool operator !=(Object x, Object y) { return !CompareBaseObjects(x, y); }
        public static implicit operator bool(Object exists) { return IsAlive(exists); }

        // ---- destruction ----

        /// <summary>Destroyed at the end of the current frame. An asset is refused with Unity's error.</summary>
        public static void Destroy(Object obj) { if (!AssetRefused(obj)) Lifecycle.DestroyLater(obj); }
        public static void DestroyImmediate(Object obj) { if (!AssetRefused(obj)) Lifecycle.DestroyNow(obj); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Lifecycle.DestroyNow(obj); }

        static bool AssetRefused(Object obj)
        {
            if (!IsAlive(obj) || !obj.m_IsAsset) return false;
            Debug.LogError("Destroying assets is not permitted to avoid data loss (" + obj.name + ")");
            return true;
        }

        /// <summary>Keeps the object's root across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (ReferenceEquals(go, null) && target is Component) go = ((Component)target).gameObject;
            if (!IsAlive(go)) return;
            go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        // ---- instantiation ----

        public static T Instantiate<T>(T original) where T : Object { return (T)Serialization.Instantiate(original, null, true); }

        // ---- finding ----

        /// <summary>The first one on an active scene object.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }
        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Lifecycle.FindActive(type)) return o;
            return null;
        }
        /// <summary>Every one on active scene objects, in hierarchy order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in Lifecycle.FindActive(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }
    }
}
