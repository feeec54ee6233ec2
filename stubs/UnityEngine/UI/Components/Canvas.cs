// Stand-in for UnityEngine's Canvas (the sorting order the pointer's UI raycast uses; no rendering).
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        [SerializeField]
        private int m_SortingOrder;

        [SerializeField]
        private bool m_OverrideSorting;

        /// <summary>A root canvas (or a nested one with overrideSorting) with a higher order is above the others.</summary>
        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public bool overrideSorting
        {
            get { return m_OverrideSorting; }
            set { m_OverrideSorting = value; }
        }
    }
}
