// Stand-in for UnityEngine's Input (the mouse is the headless pointer; no touches, no keys).
namespace UnityEngine
{
    public static class Input
    {
        /// <summary>The pointer position in screen pixels, as processed at the start of this frame.</summary>
        public static Vector3 mousePosition
        {
            get
            {
                Vector2 p = Headless.s_InputPosition;
                return new Vector3(p.x, p.y, 0f);
            }
        }

        /// <summary>Button 0 is the pointer: held down.</summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && Headless.s_InputPressed;
        }

        /// <summary>Button 0 is the pointer: pressed in this frame.</summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && Headless.s_InputDownThisFrame;
        }

        /// <summary>Button 0 is the pointer: released in this frame.</summary>
        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && Headless.s_InputUpThisFrame;
        }
    }
}
