// Stand-in for Unity's coroutine scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A running coroutine; yielding one waits until it has finished.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum WaitKind { NextFrame, Seconds, EndOfFrame, Custom, Instruction }

        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Finished;
        internal WaitKind m_Kind;
        internal int m_YieldFrame;
        internal double m_ResumeAt;
        internal object m_WaitFor;

        internal Coroutine() { }

        internal override bool KeepWaiting { get { return !m_Finished; } }
    }

    internal static class Coroutines
    {
        static List<Coroutine> s_Waiting = new List<Coroutine>();
        static List<Coroutine> s_EndOfFrame = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { m_Owner = owner };
            co.m_Stack.Push(routine);
            owner.m_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(Coroutine co)
        {
            if (co.m_Finished) return;
            co.m_Finished = true;
            co.m_Stack.Clear();
            if (co.m_Owner != null) co.m_Owner.m_Coroutines.Remove(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            if (owner.m_Coroutines.Count == 0) return;
            foreach (Coroutine co in owner.m_Coroutines.ToArray()) Stop(co);
        }

        /// <summary>Runs the coroutine until it yields something to wait for, or ends.</summary>
        static void Advance(Coroutine co)
        {
            while (!co.m_Finished)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop(co);
                    return;
                }
                if (co.m_Finished) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        Stop(co);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                co.m_YieldFrame = Time.frameCount;
                co.m_WaitFor = y;
                if (y == null)
                {
                    co.m_Kind = Coroutine.WaitKind.NextFrame;
                }
                else if (y is WaitForSeconds)
                {
                    co.m_Kind = Coroutine.WaitKind.Seconds;
                    co.m_ResumeAt = Time.timeAsDouble + ((WaitForSeconds)y).m_Seconds;
                }
                else if (y is WaitForEndOfFrame)
                {
                    co.m_Kind = Coroutine.WaitKind.EndOfFrame;
                    s_EndOfFrame.Add(co);
                    return;
                }
                else if (y is CustomYieldInstruction)
                {
                    bool keep;
                    try
                    {
                        keep = ((CustomYieldInstruction)y).keepWaiting;
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        Stop(co);
                        return;
                    }
                    if (!keep) continue;
                    co.m_Kind = Coroutine.WaitKind.Custom;
                }
                else if (y is YieldInstruction)
                {
                    co.m_Kind = Coroutine.WaitKind.Instruction;
                }
                else if (y is IEnumerator)
                {
                    co.m_Stack.Push((IEnumerator)y);
                    continue;
                }
                else
                {
                    co.m_Kind = Coroutine.WaitKind.NextFrame;
                }
                s_Waiting.Add(co);
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (Time.frameCount <= co.m_YieldFrame) return false;
            switch (co.m_Kind)
            {
                case Coroutine.WaitKind.Seconds:
                    return Time.timeAsDouble >= co.m_ResumeAt - 1e-5;
                case Coroutine.WaitKind.Custom:
                    try
                    {
                        return !((CustomYieldInstruction)co.m_WaitFor).keepWaiting;
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        Stop(co);
                        return false;
                    }
                case Coroutine.WaitKind.Instruction:
                    return !((YieldInstruction)co.m_WaitFor).KeepWaiting;
                default:
                    return true;
            }
        }

        /// <summary>The frame's coroutine phase (after Update): coroutines whose wait is over.</summary>
        internal static void RunWaiting()
        {
            List<Coroutine> snapshot = s_Waiting;
            s_Waiting = new List<Coroutine>();
            foreach (Coroutine co in snapshot)
            {
                if (co.m_Finished) continue;
                if (Ready(co)) Advance(co);
                else if (!co.m_Finished) s_Waiting.Add(co);
            }
        }

        /// <summary>The end-of-frame phase: coroutines that yielded WaitForEndOfFrame before it.</summary>
        internal static void RunEndOfFrame()
        {
            List<Coroutine> snapshot = s_EndOfFrame;
            s_EndOfFrame = new List<Coroutine>();
            foreach (Coroutine co in snapshot)
                if (!co.m_Finished) Advance(co);
        }

        internal static void Reset()
        {
            s_Waiting = new List<Coroutine>();
            s_EndOfFrame = new List<Coroutine>();
        }
    }
}
