// Stand-in for UnityEngine's CanvasGroup (whether the UI under it takes raycasts and interaction).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField]
        private bool m_Interactable = true;

        [SerializeField]
        private bool m_BlocksRaycasts = true;

        [SerializeField]
        private bool m_IgnoreParentGroups = false;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public bool blocksRaycasts
        {
            get { return m_BlocksRaycasts; }
            set { m_BlocksRaycasts = value; }
        }

        public bool ignoreParentGroups
        {
            get { return m_IgnoreParentGroups; }
            set { m_IgnoreParentGroups = value; }
        }

        // Stand-in only: whether the enabled groups on t and its parents (up to one that ignores its parents)
        // let the UI element at t take raycasts.
        internal static bool AllowsRaycasts(Transform t)
        {
            return AllGroupsAllow(t, g => g.blocksRaycasts);
        }

        // Stand-in only: the same walk for interactable (Selectable.IsInteractable).
        internal static bool AllowsInteraction(Transform t)
        {
            return AllGroupsAllow(t, g => g.interactable);
        }

        private static bool AllGroupsAllow(Transform t, System.Func<CanvasGroup, bool> allows)
        {
            List<CanvasGroup> groups = new List<CanvasGroup>();
            while (t != null)
            {
                bool stop = false;
                groups.Clear();
                groups.AddRange(t.GetComponents<CanvasGroup>());
                foreach (CanvasGroup group in groups)
                {
                    if (!group.enabled)
                        continue;
                    if (!allows(group))
                        return false;
                    if (group.ignoreParentGroups)
                        stop = true;
                }
                if (stop)
                    break;
                t = t.parent;
            }
            return true;
        }
    }
}
