// Stand-in-only pointer part of UnityEngine.Headless: the host moves, presses and releases the one pointer here.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static partial class Headless
    {
        private struct PointerChange
        {
            public HeadlessInputModule.Change kind;
            public Vector2 position;
        }

        // The pointer as the host last set it, and its changes not yet processed by a frame.
        private static Vector2 s_PointerPosition;
        private static bool s_PointerPressed;
        private static readonly List<PointerChange> s_PendingPointer = new List<PointerChange>();

        // The pointer as this frame's input saw it (read by Input).
        internal static Vector2 s_InputPosition;
        internal static bool s_InputPressed;
        internal static bool s_InputDownThisFrame;
        internal static bool s_InputUpThisFrame;

        private static readonly bool s_PointerResetHooked = HookPointerReset();

        /// <summary>Where the pointer is, in screen pixels (origin bottom-left of the 1280×720 screen).</summary>
        public static Vector2 PointerPosition
        {
            get { return s_PointerPosition; }
        }

        /// <summary>Moves the pointer; the move is processed in the next frame.</summary>
        public static void PointerMove(Vector2 screenPos)
        {
            s_PointerPosition = screenPos;
            int last = s_PendingPointer.Count - 1;
            if (last >= 0 && s_PendingPointer[last].kind == HeadlessInputModule.Change.Move)
                s_PendingPointer.RemoveAt(last);
            s_PendingPointer.Add(new PointerChange { kind = HeadlessInputModule.Change.Move, position = screenPos });
        }

        /// <summary>Presses the pointer where it is (nothing when already pressed); processed in the next frame.</summary>
        public static void PointerDown()
        {
            if (s_PointerPressed)
                return;
            s_PointerPressed = true;
            s_PendingPointer.Add(new PointerChange { kind = HeadlessInputModule.Change.Down, position = s_PointerPosition });
        }

        /// <summary>Releases the pointer (nothing when not pressed); processed in the next frame.</summary>
        public static void PointerUp()
        {
            if (!s_PointerPressed)
                return;
            s_PointerPressed = false;
            s_PendingPointer.Add(new PointerChange { kind = HeadlessInputModule.Change.Up, position = s_PointerPosition });
        }

        /// <summary>The screen pixel where a world point shows, through Camera.main.</summary>
        public static Vector2 WorldToScreen(Vector3 world)
        {
            return Camera.main.WorldToScreenPoint(world);
        }

        // Each frame: hand the pointer changes made since the last frame to the EventSystem in order, updating
        // what Input reports for this frame.
        static partial void ProcessInput()
        {
            s_InputDownThisFrame = false;
            s_InputUpThisFrame = false;
            if (s_PendingPointer.Count == 0)
                return;
            PointerChange[] changes = s_PendingPointer.ToArray();
            s_PendingPointer.Clear();
            foreach (PointerChange change in changes)
            {
                s_InputPosition = change.position;
                if (change.kind == HeadlessInputModule.Change.Down)
                {
                    s_InputPressed = true;
                    s_InputDownThisFrame = true;
                }
                else if (change.kind == HeadlessInputModule.Change.Up)
                {
                    s_InputPressed = false;
                    s_InputUpThisFrame = true;
                }
                try
                {
                    HeadlessInputModule.Process(change.kind, change.position);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private static bool HookPointerReset()
        {
            OnReset += ResetPointer;
            return true;
        }

        private static void ResetPointer()
        {
            s_PointerPosition = Vector2.zero;
            s_PointerPressed = false;
            s_PendingPointer.Clear();
            s_InputPosition = Vector2.zero;
            s_InputPressed = false;
            s_InputDownThisFrame = false;
            s_InputUpThisFrame = false;
            HeadlessInputModule.Reset();
        }
    }
}
