// Stand-in for UnityEngine.EventSystems' EventSystem (current, drag threshold, IsPointerOverGameObject).
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        [SerializeField]
        private int m_DragThreshold = 5;

        private static EventSystem s_Current;

        // Used when the scene has no EventSystem: the pointer works without one. Not a scene object.
        private static EventSystem s_Default;

        /// <summary>
        /// The one set last, while it is active and enabled; else the first active, enabled EventSystem in the
        /// scene; else a hidden default (the pointer is processed either way).
        /// </summary>
        public static EventSystem current
        {
            get
            {
                if (s_Current != null && s_Current.isActiveAndEnabled)
                    return s_Current;
                foreach (EventSystem eventSystem in FindObjectsOfType<EventSystem>())
                {
                    if (eventSystem.isActiveAndEnabled)
                        return eventSystem;
                }
                if (s_Default == null)
                {
                    GameObject go = GameObject.CreateRaw("EventSystem", false, false);
                    s_Default = go.AddComponent<EventSystem>();
                }
                return s_Default;
            }
            set { s_Current = value; }
        }

        /// <summary>Pixels the pressed pointer must move before a drag begins.</summary>
        public int pixelDragThreshold
        {
            get { return m_DragThreshold; }
            set { m_DragThreshold = value; }
        }

        /// <summary>Whether the pointer was over a raycast-target UI Graphic when input was last processed.</summary>
        public bool IsPointerOverGameObject()
        {
            return HeadlessInputModule.IsPointerOverUI;
        }
    }
}
