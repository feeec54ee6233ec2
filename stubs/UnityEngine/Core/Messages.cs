// Stand-in for Unity's SendMessage dispatch: a method found by name on the most-derived class, any access.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        /// <summary>Calls the named method on the behaviour if it has one; true when it had.</summary>
        internal static bool Send(MonoBehaviour mb, string methodName, object value)
        {
            bool withArg;
            MethodInfo m = Find(mb.GetType(), methodName, value, out withArg);
            if (m == null) return false;
            object result = Lifecycle.Invoke(mb, m, withArg ? new object[] { value } : null);
            IEnumerator routine = result as IEnumerator;
            if (routine != null && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) mb.StartCoroutine(routine);
            return true;
        }

        /// <summary>On the most-derived class declaring the name: a one-parameter method that accepts the value,
        /// else a parameterless one.</summary>
        static MethodInfo Find(Type type, string name, object value, out bool withArg)
        {
            withArg = false;
            for (Type t = type; t != null && !Lifecycle.IsEngineBase(t); t = t.BaseType)
            {
                MethodInfo zero = null;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && Accepts(ps[0].ParameterType, value))
                    {
                        withArg = true;
                        return m;
                    }
                    if (ps.Length == 0) zero = m;
                }
                if (zero != null) return zero;
            }
            return null;
        }

        static bool Accepts(Type p, object value)
        {
            if (value == null) return !p.IsValueType || Nullable.GetUnderlyingType(p) != null;
            return p.IsInstanceOfType(value);
        }
    }
}
