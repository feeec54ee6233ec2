// Stand-in for UnityEngine.UI's LayoutGroup (a marker base; headless, children are not laid out).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
    }
}
