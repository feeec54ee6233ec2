// Stand-in for UnityEngine.EventSystems' StandaloneInputModule: turns the one pointer's changes into handler calls.
namespace UnityEngine.EventSystems
{
    internal static class HeadlessInputModule
    {
        internal enum Change
        {
            Move,
            Down,
            Up
        }

        private static PointerEventData s_Data;
        private static bool s_Pressed;
        private static Vector2 s_LastPosition;

        /// <summary>Whether the last processed raycast hit a UI Graphic (EventSystem.IsPointerOverGameObject).</summary>
        internal static bool IsPointerOverUI { get; private set; }

        private static PointerEventData Data
        {
            get
            {
                if (s_Data == null)
                    s_Data = new PointerEventData(EventSystem.current);
                return s_Data;
            }
        }

        internal static void Reset()
        {
            s_Data = null;
            s_Pressed = false;
            s_LastPosition = Vector2.zero;
            IsPointerOverUI = false;
        }

        /// <summary>
        /// One pointer change, handled as Unity's input module handles a frame: raycast, press or release,
        /// then drag.
        /// </summary>
        internal static void Process(Change change, Vector2 position)
        {
            PointerEventData data = Data;
            data.Reset();
            data.button = PointerEventData.InputButton.Left;
            data.position = position;
            data.delta = position - s_LastPosition;
            s_LastPosition = position;

            bool isUI;
            RaycastResult raycast = PointerRaycaster.Raycast(position, out isUI);
            IsPointerOverUI = isUI;
            GameObject currentOverGo = raycast.gameObject;

            if (change == Change.Down && !s_Pressed)
            {
                s_Pressed = true;
                Press(data, currentOverGo);
            }
            else if (change == Change.Up && s_Pressed)
            {
                s_Pressed = false;
                Release(data, currentOverGo);
            }
            Drag(data);
        }

        private static void Press(PointerEventData data, GameObject currentOverGo)
        {
            data.eligibleForClick = true;
            data.delta = Vector2.zero;
            data.dragging = false;
            data.useDragThreshold = true;
            data.pressPosition = data.position;

            // The press goes to the first down handler up the chain, or else to what would take the click.
            GameObject newPressed = ExecuteEvents.ExecuteHierarchy(currentOverGo, data, ExecuteEvents.pointerDownHandler);
            if (newPressed == null)
                newPressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(currentOverGo);

            float time = Time.unscaledTime;
            if (newPressed != null && newPressed == data.lastPress && time - data.clickTime < 0.3f)
                data.clickCount++;
            else
                data.clickCount = 1;
            data.pointerPress = newPressed;
            data.clickTime = time;

            data.pointerDrag = GetDragHandler(currentOverGo);
        }

        private static void Release(PointerEventData data, GameObject currentOverGo)
        {
            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);

            // A click needs the release over the pressed click handler, with no drag in between.
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(currentOverGo);
            if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick && !data.dragging)
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);

            data.eligibleForClick = false;
            data.pointerPress = null;

            if (data.pointerDrag != null && data.dragging)
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
            data.dragging = false;
            data.pointerDrag = null;
        }

        private static void Drag(PointerEventData data)
        {
            if (!data.IsPointerMoving() || data.pointerDrag == null)
                return;
            if (!data.dragging && ShouldStartDrag(data))
            {
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
                data.dragging = true;
                data.eligibleForClick = false;
            }
            if (!data.dragging)
                return;
            // As in Unity: a press target that is not the drag target is released when the drag begins.
            if (data.pointerPress != null && data.pointerPress != data.pointerDrag)
            {
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                data.pointerPress = null;
            }
            ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
        }

        private static bool ShouldStartDrag(PointerEventData data)
        {
            if (!data.useDragThreshold)
                return true;
            float threshold = EventSystem.current.pixelDragThreshold;
            return (data.pressPosition - data.position).sqrMagnitude >= threshold * threshold;
        }

        // The first object up the chain that takes drags (an IDragHandler or an IBeginDragHandler).
        private static GameObject GetDragHandler(GameObject root)
        {
            for (Transform t = root == null ? null : root.transform; t != null; t = t.parent)
            {
                if (ExecuteEvents.CanHandleEvent<IDragHandler>(t.gameObject) || ExecuteEvents.CanHandleEvent<IBeginDragHandler>(t.gameObject))
                    return t.gameObject;
            }
            return null;
        }
    }
}
