using System;
using System.Collections.Generic;

/// <summary>
/// Global event hub: listeners register by event name with 0, 1 or 2 typed arguments, and a
/// dispatch reaches only the listeners of that name whose argument types match the dispatch.
/// Dispatching an event nobody listens to, and removing a handler that was never added, do
/// nothing.
/// </summary>
public static class Messenger
{
    static readonly Dictionary<string, List<Delegate>> m_listeners = new Dictionary<string, List<Delegate>>();

    public static void AddListener(string eventType, Action handler)
    {
        Add(eventType, handler);
    }

    public static void AddListener<T>(string eventType, Action<T> handler)
    {
        Add(eventType, handler);
    }

    public static void AddListener<T1, T2>(string eventType, Action<T1, T2> handler)
    {
        Add(eventType, handler);
    }

    public static void RemoveListener(string eventType, Action handler)
    {
        Remove(eventType, handler);
    }

    public static void RemoveListener<T>(string eventType, Action<T> handler)
    {
        Remove(eventType, handler);
    }

    public static void RemoveListener<T1, T2>(string eventType, Action<T1, T2> handler)
    {
        Remove(eventType, handler);
    }

    public static void DispatchEvent(string eventType)
    {
        foreach (Delegate listener in Snapshot(eventType))
        {
            Action action = listener as Action;
            if (action != null)
            {
                action();
            }
        }
    }

    public static void DispatchEvent<T>(string eventType, T arg)
    {
        foreach (Delegate listener in Snapshot(eventType))
        {
            Action<T> action = listener as Action<T>;
            if (action != null)
            {
                action(arg);
            }
        }
    }

    public static void DispatchEvent<T1, T2>(string eventType, T1 arg1, T2 arg2)
    {
        foreach (Delegate listener in Snapshot(eventType))
        {
            Action<T1, T2> action = listener as Action<T1, T2>;
            if (action != null)
            {
                action(arg1, arg2);
            }
        }
    }

    static void Add(string eventType, Delegate handler)
    {
        if (eventType == null || handler == null)
        {
            return;
        }
        List<Delegate> list;
        if (!m_listeners.TryGetValue(eventType, out list))
        {
            list = new List<Delegate>();
            m_listeners[eventType] = list;
        }
        list.Add(handler);
    }

    static void Remove(string eventType, Delegate handler)
    {
        if (eventType == null || handler == null)
        {
            return;
        }
        List<Delegate> list;
        if (m_listeners.TryGetValue(eventType, out list))
        {
            // Removes one registration, so a handler added twice needs two removals.
            list.Remove(handler);
            if (list.Count == 0)
            {
                m_listeners.Remove(eventType);
            }
        }
    }

    /// <summary>
    /// A dispatch works on a copy of the listener list, so listeners that add or remove handlers
    /// while it runs do not disturb it; the change applies from the next dispatch.
    /// </summary>
    static Delegate[] Snapshot(string eventType)
    {
        List<Delegate> list;
        if (eventType == null || !m_listeners.TryGetValue(eventType, out list))
        {
            return new Delegate[0];
        }
        return list.ToArray();
    }
}
