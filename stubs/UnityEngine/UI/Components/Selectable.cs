// Stand-in for UnityEngine.UI's Selectable (the base of Button and Toggle; no visual transitions).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        // Unity moves the visual selection state here; headless there is nothing to show.
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }
    }
}
