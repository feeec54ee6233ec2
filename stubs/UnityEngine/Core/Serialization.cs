// Stand-in for Unity's serializer as Instantiate/AddComponent use it: remapped deep copies, null fields filled.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serialization
    {
        const int MaxDepth = 10;

        sealed class FieldPlan
        {
            public FieldInfo Field;
            /// <summary>Declared by an engine type: all its state is copied (else serialized fields only).</summary>
            public bool Engine;
        }

        static readonly Dictionary<Type, FieldPlan[]> s_CopyPlans = new Dictionary<Type, FieldPlan[]>();
        static readonly Dictionary<Type, FieldInfo[]> s_FillPlans = new Dictionary<Type, FieldInfo[]>();

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!Object.IsAlive(parent)) parent = null;
            GameObject srcGo = original as GameObject;
            if (ReferenceEquals(srcGo, null) && original is Component) srcGo = ((Component)original).m_GameObject;
            if (!ReferenceEquals(srcGo, null)) return InstantiateTree(original, srcGo, parent, worldPositionStays);

            Type type = original.GetType();
            Object copy = (Object)New(type);
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            map[original] = copy;
            CopyFields(original, copy, type, map, 0);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static Object InstantiateTree(Object original, GameObject srcGo, Transform parent, bool worldPositionStays)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CopyObjects(srcGo, map, pairs);
            root.name = srcGo.name + "(Clone)";

            foreach (KeyValuePair<Component, Component> p in pairs) CopyComponent(p.Key, p.Value, map);

            Transform rt = root.m_Transform;
            Transform st = srcGo.m_Transform;
            if (parent == null)
            {
                if (!root.m_IsAsset) Lifecycle.Roots.Add(rt);
                rt.m_LocalPosition = st.position;
                rt.m_LocalRotation = st.rotation;
                rt.m_LocalScale = st.lossyScale;
            }
            else
            {
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
                if (worldPositionStays)
                {
                    rt.position = st.position;
                    rt.rotation = st.rotation;
                    Vector3 ws = st.lossyScale, ps = parent.lossyScale;
                    rt.m_LocalScale = new Vector3(ps.x == 0f ? ws.x : ws.x / ps.x, ps.y == 0f ? ws.y : ws.y / ps.y, ps.z == 0f ? ws.z : ws.z / ps.z);
                }
                else
                {
                    rt.m_LocalPosition = st.m_LocalPosition;
                    rt.m_LocalRotation = st.m_LocalRotation;
                    rt.m_LocalScale = st.m_LocalScale;
                }
            }

            foreach (KeyValuePair<Component, Component> p in pairs)
                if (!(p.Value is Transform)) FillNullFields(p.Value);

            if (!root.m_IsAsset && !Lifecycle.Deferring && root.activeInHierarchy) Lifecycle.Sync(root);
            return (Object)map[original];
        }

        static GameObject CopyObjects(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject dst = GameObject.CreateRaw(src.name, src.m_Transform is RectTransform, false);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.tag = src.tag;
            dst.hideFlags = src.hideFlags;
            map[src] = dst;
            map[src.m_Transform] = dst.m_Transform;
            pairs.Add(new KeyValuePair<Component, Component>(src.m_Transform, dst.m_Transform));
            foreach (Component c in src.m_Components.ToArray())
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component d = dst.CreateComponent(c.GetType());
                if (d == null) continue;
                map[c] = d;
                pairs.Add(new KeyValuePair<Component, Component>(c, d));
            }
            foreach (Transform child in src.m_Transform.m_Children.ToArray())
            {
                GameObject copy = CopyObjects(child.m_GameObject, map, pairs);
                copy.m_Transform.m_Parent = dst.m_Transform;
                dst.m_Transform.m_Children.Add(copy.m_Transform);
            }
            return dst;
        }

        static void CopyComponent(Component src, Component dst, Dictionary<object, object> map)
        {
            Transform st = src as Transform;
            if (st != null)
            {
                Transform dt = (Transform)dst;
                dt.m_LocalPosition = st.m_LocalPosition;
                dt.m_LocalRotation = st.m_LocalRotation;
                dt.m_LocalScale = st.m_LocalScale;
            }
            Behaviour sb = src as Behaviour;
            if (sb != null) ((Behaviour)dst).m_Enabled = sb.m_Enabled;
            CopyFields(src, dst, src.GetType(), map, 0);
        }

        // ---- field copying ----

        static FieldPlan[] CopyPlan(Type type)
        {
            FieldPlan[] plan;
            if (s_CopyPlans.TryGetValue(type, out plan)) return plan;
            List<FieldPlan> list = new List<FieldPlan>();
            for (Type t = type; t != null && t != typeof(ValueType) && !Lifecycle.IsCoreBase(t); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsLiteral) continue;
                    if (!engine && !IsSerializedField(f)) continue;
                    list.Add(new FieldPlan { Field = f, Engine = engine });
                }
            }
            plan = list.ToArray();
            s_CopyPlans[type] = plan;
            return plan;
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
        {
            foreach (FieldPlan p in CopyPlan(type))
            {
                try
                {
                    p.Field.SetValue(dst, CopyValue(p.Field.GetValue(src), p.Engine, map, depth));
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        static object CopyValue(object v, bool engine, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            Object o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                object copy;
                return map.TryGetValue(o, out copy) ? copy : o;
            }
            Delegate d = v as Delegate;
            if (d != null) return Rebind(d, map);
            if (depth >= MaxDepth) return engine ? v : null;

            Array array = v as Array;
            if (array != null)
            {
                Type et = t.GetElementType();
                if (et.IsPrimitive || et.IsEnum || et == typeof(string)) return array.Clone();
                Array copy = Array.CreateInstance(et, array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), engine, map, depth + 1), i);
                return copy;
            }
            if (IsList(t))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) list.Add(CopyValue(item, engine, map, depth + 1));
                return list;
            }
            if (engine && v is IDictionary && t.GetConstructor(Type.EmptyTypes) != null)
            {
                IDictionary dict = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in (IDictionary)v)
                    dict[CopyValue(e.Key, engine, map, depth + 1)] = CopyValue(e.Value, engine, map, depth + 1);
                return dict;
            }
            if (t.IsValueType)
            {
                if (IsEngineType(t) || !IsCustomSerializable(t)) return v;
                object boxed = Activator.CreateInstance(t);
                CopyFields(v, boxed, t, map, depth + 1);
                return boxed;
            }
            if (IsCustomSerializable(t) && !t.IsAbstract)
            {
                // Unity's serializer keeps no polymorphism for plain serializable fields: a field
                // declared as a base class comes back as a base-class instance holding only the
                // base fields. This stub builds the copy from the value's runtime type, so a
                // derived instance stays derived in the clone, with all of its serialized fields.
                object copy = New(t);
                map[v] = copy;
                CopyFields(v, copy, t, map, depth + 1);
                return copy;
            }
            return v;
        }

        /// <summary>Listeners whose target is an object of the copied tree are bound to its copy.</summary>
        static Delegate Rebind(Delegate d, Dictionary<object, object> map)
        {
            // Unity's serializer does not copy C# delegates, so listeners added with AddListener
            // stay behind in a real clone. This stub carries delegates held in engine-declared
            // fields over to the copy, retargeting each one whose target Object was cloned and
            // leaving the rest on their old targets.
            Delegate[] list = d.GetInvocationList();
            bool changed = false;
            for (int i = 0; i < list.Length; i++)
            {
                object copy;
                if (list[i].Target is Object && map.TryGetValue(list[i].Target, out copy))
                {
                    try
                    {
                        list[i] = Delegate.CreateDelegate(list[i].GetType(), copy, list[i].Method);
                        changed = true;
                    }
                    catch (ArgumentException)
                    {
                    }
                }
            }
            return changed ? Delegate.Combine(list) : d;
        }

        // ---- filling null fields ----

        /// <summary>Null serializable fields of class type ([Serializable] classes such as UnityEvent) and null
        /// arrays/lists get new empty instances, as Unity's deserializer leaves them.</summary>
        internal static void FillNullFields(object target) { Fill(target, 0); }

        static void Fill(object target, int depth)
        {
            if (target == null || depth > 7) return;
            foreach (FieldInfo f in FillPlan(target.GetType()))
            {
                try
                {
                    object value = f.GetValue(target);
                    if (value == null)
                    {
                        Type ft = f.FieldType;
                        if (ft.IsArray) value = Array.CreateInstance(ft.GetElementType(), 0);
                        else value = Activator.CreateInstance(ft);
                        f.SetValue(target, value);
                    }
                    if (!(value is IList) && !f.FieldType.IsValueType) Fill(value, depth + 1);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        static FieldInfo[] FillPlan(Type type)
        {
            FieldInfo[] plan;
            if (s_FillPlans.TryGetValue(type, out plan)) return plan;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(ValueType) && !Lifecycle.IsCoreBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsLiteral || !IsSerializedField(f)) continue;
                    Type ft = f.FieldType;
                    bool fillable = (ft.IsArray && ft.GetArrayRank() == 1) || IsList(ft)
                        || (!ft.IsValueType && !ft.IsAbstract && IsCustomSerializable(ft) && ft.GetConstructor(Type.EmptyTypes) != null);
                    if (fillable) list.Add(f);
                }
            }
            plan = list.ToArray();
            s_FillPlans[type] = plan;
            return plan;
        }

        // ---- type rules ----

        /// <summary>What Unity serializes: public or [SerializeField] instance fields, not readonly or
        /// [NonSerialized], of a serializable type.</summary>
        static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            if (IsList(t)) return IsSerializableElement(t.GetGenericArguments()[0]);
            if (t.IsValueType && IsEngineType(t)) return true;
            if (t.IsAbstract || t.IsInterface) return false;
            return IsCustomSerializable(t);
        }

        static bool IsSerializableElement(Type e) { return !e.IsArray && !IsList(e) && IsSerializableType(e); }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        /// <summary>A [Serializable] class or struct of the game, a plug-in or the engine (not the BCL's).</summary>
        static bool IsCustomSerializable(Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t) || typeof(Object).IsAssignableFrom(t)) return false;
            if (!t.IsDefined(typeof(SerializableAttribute), false)) return false;
            string ns = t.Namespace ?? "";
            return !(ns == "System" || ns.StartsWith("System.", StringComparison.Ordinal));
        }

        internal static bool IsEngineType(Type t)
        {
            string ns = t.Namespace ?? "";
            return ns == "UnityEngine" || ns.StartsWith("UnityEngine.", StringComparison.Ordinal);
        }

        static object New(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }
    }
}
