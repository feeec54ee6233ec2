// Stand-in for DOTween's hidden updater: a DontDestroyOnLoad component that steps every tween each frame on Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Made on first use, so a scene change does not stop tweens whose targets live on. Holds
    /// the tweens that run on their own (parts of a sequence are driven by the sequence).
    /// </summary>
    internal sealed class TweenRunner : MonoBehaviour
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();
        static TweenRunner s_Instance;
        static bool s_ResetHooked;

        internal static void Add(Tween tween)
        {
            EnsureRunner();
            s_Tweens.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            s_Tweens.Remove(tween);
        }

        /// <summary>The tweens running on their own now, as a copy safe to walk while tweens change.</summary>
        internal static List<Tween> Running()
        {
            return new List<Tween>(s_Tweens);
        }

        static void EnsureRunner()
        {
            if (!s_ResetHooked)
            {
                s_ResetHooked = true;
                Headless.OnReset += Clear;
            }
            if (s_Instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideAndDontSave;
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<TweenRunner>();
            }
        }

        static void Clear()
        {
            s_Tweens.Clear();
            s_Instance = null;
        }

        void Update()
        {
            if (s_Instance != this)
            {
                return;
            }
            float deltaTime = Time.deltaTime;
            foreach (Tween tween in Running())
            {
                if (!tween.active)
                {
                    continue;
                }
                if (tween.TargetDestroyed())
                {
                    tween.Stop(false);      // its target is gone: stop silently, no OnComplete
                    continue;
                }
                if (tween.paused)
                {
                    continue;
                }
                try
                {
                    tween.Advance(deltaTime);
                }
                catch (Exception e)
                {
                    // A getter or setter failed (callbacks catch their own): drop the tween, as
                    // DOTween's safe mode does, and keep the loop going.
                    tween.Stop(false);
                    Debug.LogWarning("[DOTween] tween stopped: " + e.Message);
                }
            }
            s_Tweens.RemoveAll(t => !t.active);
        }
    }
}
