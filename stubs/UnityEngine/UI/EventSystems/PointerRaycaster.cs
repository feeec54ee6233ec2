// Stand-in for the raycasters of UnityEngine.EventSystems (GraphicRaycaster and Physics2DRaycaster) for the one pointer.
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    internal static class PointerRaycaster
    {
        /// <summary>
        /// What the pointer at screenPosition is over: the topmost UI Graphic (active, enabled, raycastTarget; the higher
        /// canvas sortingOrder, then the later in hierarchy order, is on top); else the 2D collider nearest the camera.
        /// An empty result when there is neither.
        /// </summary>
        public static RaycastResult Raycast(Vector2 screenPosition, out bool isUI)
        {
            Camera camera = Camera.main;
            RaycastResult result = RaycastUI(camera, screenPosition);
            isUI = result.gameObject != null;
            if (!isUI)
                result = RaycastColliders(camera, screenPosition);
            return result;
        }

        private static RaycastResult RaycastUI(Camera camera, Vector2 screenPosition)
        {
            RaycastResult best = new RaycastResult();
            int bestOrder = int.MinValue;
            foreach (GameObject go in Headless.SceneObjects())
            {
                if (go == null || !go.activeInHierarchy)
                    continue;
                RectTransform rectTransform = go.transform as RectTransform;
                if (rectTransform == null || !HasRaycastTarget(go))
                    continue;
                if (!Contains(camera, rectTransform, screenPosition))
                    continue;
                int order = CanvasSortingOrder(go.transform);
                if (order < bestOrder)
                    continue;
                bestOrder = order;
                best = new RaycastResult
                {
                    gameObject = go
                };
            }
            return best;
        }

        private static bool HasRaycastTarget(GameObject go)
        {
            foreach (Graphic graphic in go.GetComponents<Graphic>())
            {
                if (graphic.enabled && graphic.raycastTarget)
                    return true;
            }
            return false;
        }

        // Whether the screen point falls in the rect (sizeDelta around the pivot, turned and scaled with the
        // transform), taking the point to the rect's own plane through the camera. A rect scaled to zero is hit nowhere.
        private static bool Contains(Camera camera, RectTransform rectTransform, Vector2 screenPosition)
        {
            float distance = camera.WorldToScreenPoint(rectTransform.position).z;
            Vector3 worldPoint = camera.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, distance));
            Vector3 local = rectTransform.InverseTransformPoint(worldPoint);
            Rect rect = rectTransform.rect;
            Vector3 scale = rectTransform.lossyScale;
            if (scale.x == 0f || scale.y == 0f)
                return false;
            return local.x >= rect.xMin && local.x <= rect.xMax && local.y >= rect.yMin && local.y <= rect.yMax;
        }

        // The sortingOrder of the nearest enclosing canvas that overrides sorting, else of the root canvas (0 without one).
        private static int CanvasSortingOrder(Transform t)
        {
            Canvas root = null;
            for (; t != null; t = t.parent)
            {
                foreach (Canvas canvas in t.GetComponents<Canvas>())
                {
                    if (!canvas.enabled)
                        continue;
                    if (canvas.overrideSorting)
                        return canvas.sortingOrder;
                    root = canvas;
                }
            }
            return root == null ? 0 : root.sortingOrder;
        }

        // The scene layer: the collider under the pointer nearest the camera (the later in hierarchy at equal z).
        private static RaycastResult RaycastColliders(Camera camera, Vector2 screenPosition)
        {
            Vector3 worldPoint = camera.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 0f));
            Collider2D hit = Physics2D.OverlapPoint(worldPoint);
            if (hit == null)
                return new RaycastResult();
            return new RaycastResult
            {
                gameObject = hit.gameObject
            };
        }
    }
}
