// Stand-in for UnityEngine.UI's Selectable (interactable state of a control; no visual transitions).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>Not switched off by a CanvasGroup on it or a parent.</summary>
        public virtual bool IsInteractable()
        {
            return CanvasGroup.AllowsInteraction(transform);
        }

        // Unity moves the visual selection state here; headless there is nothing to show.
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }
    }
}
