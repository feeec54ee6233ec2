// Stand-in for Unity's player loop internals: scene roots, lifecycle messages, deferred builders, destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        /// <summary>The scene's root transforms, in order (DontDestroyOnLoad ones included).</summary>
        internal static readonly List<Transform> Roots = new List<Transform>();

        static readonly List<Component> s_Registered = new List<Component>();
        static readonly List<Component> s_PendingStarts = new List<Component>();
        // Scene components made while a builder ran (some may sit outside the roots, e.g. hidden defaults).
        static readonly List<Component> s_Deferred = new List<Component>();
        static readonly List<Object> s_PendingDestroys = new List<Object>();
        static int s_Deferring;
        static int s_PrefabBuilding;

        /// <summary>A builder is running: lifecycle calls wait until it returns.</summary>
        internal static bool Deferring { get { return s_Deferring > 0; } }
        /// <summary>A prefab builder is running: new objects are assets.</summary>
        internal static bool BuildingPrefab { get { return s_PrefabBuilding > 0; } }

        // ---- lifecycle method lookup ----

        internal sealed class Methods
        {
            public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy;
            static readonly Dictionary<Type, Methods> s_Cache = new Dictionary<Type, Methods>();

            internal static Methods For(Type type)
            {
                Methods m;
                if (s_Cache.TryGetValue(type, out m)) return m;
                m = new Methods
                {
                    Awake = Find(type, "Awake"), OnEnable = Find(type, "OnEnable"), Start = Find(type, "Start"),
                    Update = Find(type, "Update"), LateUpdate = Find(type, "LateUpdate"),
                    OnDisable = Find(type, "OnDisable"), OnDestroy = Find(type, "OnDestroy")
                };
                s_Cache[type] = m;
                return m;
            }

            /// <summary>The parameterless method of that name on the most-derived class declaring one, any access.</summary>
            internal static MethodInfo Find(Type type, string name)
            {
                for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
                {
                    MethodInfo mi = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public
                        | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                    if (mi != null) return mi;
                }
                return null;
            }
        }

        /// <summary>The core classes that declare no messages themselves.</summary>
        internal static bool IsEngineBase(Type t) { return IsCoreBase(t) || t == typeof(RectTransform); }

        /// <summary>The core base classes whose state Instantiate copies by hand.</summary>
        internal static bool IsCoreBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object)
                || t == typeof(object) || t == typeof(Transform);
        }

        /// <summary>Calls an engine-invoked method; an exception is logged, as Unity does.</summary>
        internal static object Invoke(object target, MethodInfo method, object[] args = null)
        {
            if (method == null) return null;
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        // ---- registration and activation ----

        internal static void Register(Component c)
        {
            s_Registered.Add(c);
            if (Deferring) s_Deferred.Add(c);
        }

        internal static void ComponentAdded(Component c)
        {
            GameObject go = c.m_GameObject;
            if (go.m_IsAsset || Deferring || !go.activeInHierarchy) return;
            Activate(c);
        }

        static void Activate(Component c)
        {
            Methods m = Methods.For(c.GetType());
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Invoke(c, m.Awake);
            }
            if (c.m_Destroyed || !c.m_GameObject.activeInHierarchy) return;
            if (c.EnabledForLifecycle && !c.m_Running)
            {
                c.m_Running = true;
                QueueStart(c);
                Invoke(c, m.OnEnable);
            }
        }

        static void Disable(Component c)
        {
            if (c.m_Running)
            {
                c.m_Running = false;
                Invoke(c, Methods.For(c.GetType()).OnDisable);
            }
        }

        static void QueueStart(Component c)
        {
            if (c.m_Started || c.m_StartQueued) return;
            c.m_StartQueued = true;
            s_PendingStarts.Add(c);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            GameObject go = b.m_GameObject;
            if (ReferenceEquals(go, null) || go.m_IsAsset || b.m_Destroyed || !b.m_Awoken || !go.activeInHierarchy) return;
            if (b.m_Enabled && !b.m_Running)
            {
                b.m_Running = true;
                QueueStart(b);
                Invoke(b, Methods.For(b.GetType()).OnEnable);
            }
            else if (!b.m_Enabled && b.m_Running)
            {
                Disable(b);
            }
        }

        /// <summary>Brings the subtree's lifecycle in line with its activity: Awake/OnEnable for active objects,
        /// OnDisable and stopped coroutines for inactive ones.</summary>
        internal static void Sync(GameObject root)
        {
            if (root.m_IsAsset) return;
            foreach (GameObject go in Subtree(root))
            {
                if (go.m_Destroyed) continue;
                if (go.activeInHierarchy)
                {
                    if (Deferring) continue;
                    foreach (Component c in go.m_Components.ToArray())
                    {
                        if (!go.activeInHierarchy) break;
                        if (c is Transform || c.m_Destroyed || !ReferenceEquals(c.m_GameObject, go)) continue;
                        Activate(c);
                    }
                }
                else
                {
                    foreach (Component c in go.m_Components.ToArray())
                    {
                        Disable(c);
                        if (c is MonoBehaviour) Coroutines.StopAll((MonoBehaviour)c);
                    }
                }
            }
        }

        /// <summary>Runs a scene or prefab builder with lifecycle calls deferred; then fills null serializable
        /// fields and, for scenes, runs Awake/OnEnable on every active object in hierarchy order.</summary>
        internal static GameObject RunBuilder(Func<GameObject> build, bool prefab)
        {
            GameObject result = null;
            int lastIdBefore = Object.LastInstanceID;
            s_Deferring++;
            if (prefab) s_PrefabBuilding++;
            try
            {
                result = build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                if (prefab) s_PrefabBuilding--;
                s_Deferring--;
            }
            if (prefab)
            {
                if (Object.IsAlive(result))
                    foreach (GameObject go in Subtree(result)) FillNulls(go, lastIdBefore);
                return result;
            }
            foreach (GameObject go in SceneList()) FillNulls(go, lastIdBefore);
            if (!Deferring)
            {
                foreach (Transform root in Roots.ToArray())
                    if (Object.IsAlive(root)) Sync(root.m_GameObject);
                Component[] made = s_Deferred.ToArray();
                s_Deferred.Clear();
                foreach (Component c in made)
                    if (!c.m_Destroyed && !c.m_Awoken && Object.IsAlive(c.m_GameObject) && c.m_GameObject.activeInHierarchy)
                        Sync(c.m_GameObject.m_Transform.root.m_GameObject);
            }
            return result;
        }

        /// <summary>For the components made by the builder (newer than lastIdBefore).</summary>
        static void FillNulls(GameObject go, int lastIdBefore)
        {
            foreach (Component c in go.m_Components)
                if (!(c is Transform) && -c.m_InstanceID > lastIdBefore) Serialization.FillNullFields(c);
        }

        // ---- the frame's phases ----

        /// <summary>Start for every component enabled since the last call, before its first Update.</summary>
        internal static void RunStarts()
        {
            for (int guard = 0; guard < 100 && s_PendingStarts.Count > 0; guard++)
            {
                Component[] batch = s_PendingStarts.ToArray();
                s_PendingStarts.Clear();
                foreach (Component c in batch)
                {
                    c.m_StartQueued = false;
                    if (c.m_Destroyed || c.m_Started || !c.m_Running) continue;
                    c.m_Started = true;
                    object result = Invoke(c, Methods.For(c.GetType()).Start);
                    IEnumerator routine = result as IEnumerator;
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (routine != null && mb != null && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
                        mb.StartCoroutine(routine);
                }
            }
        }

        internal static void RunUpdate(bool late)
        {
            s_Registered.RemoveAll(c => c.m_Destroyed);
            Component[] snapshot = s_Registered.ToArray();
            // Components run in registration order here; script execution order settings are not
            // read, unlike Unity, which honours them.
            foreach (Component c in snapshot)
            {
                if (c.m_Destroyed || !c.m_Running || !c.m_Started) continue;
                Methods m = Methods.For(c.GetType());
                MethodInfo method = late ? m.LateUpdate : m.Update;
                if (method != null) Invoke(c, method);
            }
        }

        // ---- destruction ----

        internal static void DestroyLater(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            s_PendingDestroys.Add(obj);
        }

        /// <summary>End of frame: destroys what Destroy asked for.</summary>
        internal static void RunDestroys()
        {
            if (s_PendingDestroys.Count == 0) return;
            Object[] snapshot = s_PendingDestroys.ToArray();
            s_PendingDestroys.Clear();
            foreach (Object obj in snapshot) DestroyNow(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            if (obj is GameObject) DestroyGameObject((GameObject)obj);
            else if (obj is Transform)
            {
                if (ReferenceEquals(((Transform)obj).m_GameObject, null)) obj.m_Destroyed = true;
                else Debug.LogError("Destroying the transform component is not allowed (" + obj.name + ")");
            }
            else if (obj is Component) DestroyComponent((Component)obj);
            else obj.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroying) return;
            List<GameObject> all = Subtree(go);
            foreach (GameObject g in all) g.m_Destroying = true;
            foreach (GameObject g in all)
                foreach (Component c in g.m_Components.ToArray())
                {
                    Disable(c);
                    if (c is MonoBehaviour)
                        Coroutines.StopAll((MonoBehaviour)c);
                }
            foreach (GameObject g in all)
                foreach (Component c in g.m_Components.ToArray())
                    if (!(c is Transform) && c.m_Awoken && !c.m_Destroyed)
                        Invoke(c, Methods.For(c.GetType()).OnDestroy);
            Transform t = go.m_Transform;
            List<Transform> siblings = t.SiblingList;
            if (siblings != null) siblings.Remove(t);
            t.m_Parent = null;
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_Components) c.m_Destroyed = true;
                g.m_Destroyed = true;
            }
        }

        /// <summary>
        /// Destroying a component that another one requires through RequireComponent is not refused
        /// here, unlike Unity, which logs an error and keeps it.
        /// </summary>
        static void DestroyComponent(Component c)
        {
            Disable(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
                Coroutines.StopAll(mb);
            if (c.m_Awoken) Invoke(c, Methods.For(c.GetType()).OnDestroy);
            c.m_Destroyed = true;
            if (!ReferenceEquals(c.m_GameObject, null)) c.m_GameObject.m_Components.Remove(c);
        }

        // ---- queries ----

        /// <summary>The object and everything below it, depth-first pre-order.</summary>
        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            AddSubtree(root.m_Transform, list);
            return list;
        }

        static void AddSubtree(Transform t, List<GameObject> list)
        {
            list.Add(t.m_GameObject);
            for (int i = 0; i < t.m_Children.Count; i++) AddSubtree(t.m_Children[i], list);
        }

        /// <summary>Every scene object, depth-first pre-order, roots in order.</summary>
        internal static List<GameObject> SceneList()
        {
            List<GameObject> list = new List<GameObject>();
            for (int i = 0; i < Roots.Count; i++) AddSubtree(Roots[i], list);
            return list;
        }

        internal static IEnumerable<GameObject> SceneObjects() { return SceneList(); }

        internal static IEnumerable<Object> FindActive(Type type)
        {
            foreach (GameObject go in SceneList())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.m_Components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed) yield return c;
            }
        }

        // ---- reset ----

        /// <summary>Destroys every scene object at once and forgets pending destroys.</summary>
        internal static void Reset()
        {
            foreach (Transform root in Roots.ToArray())
                if (Object.IsAlive(root)) DestroyGameObject(root.m_GameObject);
            Roots.Clear();
            // Objects kept outside the scene (hidden defaults of other stand-ins) stay registered.
            s_Registered.RemoveAll(c => c.m_Destroyed);
            s_PendingStarts.RemoveAll(c => c.m_Destroyed);
            s_PendingDestroys.Clear();
            s_Deferred.Clear();
            s_Deferring = 0;
            s_PrefabBuilding = 0;
        }
    }
}
