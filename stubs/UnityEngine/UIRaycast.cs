// Stand-in for the Unity engine (not rebuilt): RectTransformUtility and the UI raycast that the
// event system runs. A canvas in overlay mode maps screen pixels straight to world units, other
// canvases through their camera. The raycast hits every active graphic with raycastTarget under
// the point, topmost first, that no CanvasGroup (blocksRaycasts off) or ICanvasRaycastFilter on it
// or above it turns away.
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>
        /// Always returns true here. With a camera it uses ScreenToWorldPoint at the point's zero
        /// depth and then forces the rectangle's z, whereas Unity casts a camera ray onto the
        /// rectangle's plane and returns false when the ray misses.
        /// </summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);
            worldPoint.z = rect.position.z;
            return true;
        }

        /// <summary>
        /// Also always returns true, whereas Unity returns false when the point cannot be mapped
        /// onto the rectangle's plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out Vector3 world);
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 local);
            Rect r = rect.rect;
            return local.x >= r.xMin && local.x <= r.xMax && local.y >= r.yMin && local.y <= r.yMax;
        }

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }
    }
}

namespace UnityEngine.EventSystems
{
    static class GraphicRaycast
    {
        /// <summary>The camera a canvas maps the screen through; null in overlay mode.</summary>
        internal static Camera CanvasCamera(Canvas canvas)
        {
            Canvas root = canvas.rootCanvas;
            return root.renderMode == RenderMode.ScreenSpaceOverlay ? null : root.worldCamera ?? Camera.main;
        }

        internal static void Raycast(PointerEventData eventData, List<RaycastResult> results)
        {
            results.Clear();
            List<Graphic> hits = new List<Graphic>();
            foreach (GameObject go in Host.Objects())
                if (go.transform.parent == null) Collect(go.transform, eventData.position, hits);
            hits.Reverse();
            List<Graphic> sorted = new List<Graphic>(hits);
            sorted.Sort((a, b) => b.canvas.rootCanvas.sortingOrder != a.canvas.rootCanvas.sortingOrder
                ? b.canvas.rootCanvas.sortingOrder.CompareTo(a.canvas.rootCanvas.sortingOrder) : hits.IndexOf(a).CompareTo(hits.IndexOf(b)));
            foreach (Graphic g in sorted)
                results.Add(new RaycastResult { gameObject = g.gameObject, screenPosition = eventData.position, distance = results.Count });
        }

        static void Collect(Transform t, Vector2 point, List<Graphic> hits)
        {
            if (!t.gameObject.activeInHierarchy) return;
            Graphic g = t.GetComponent<Graphic>();
            if (g != null && g.enabled && g.raycastTarget && Hit(g, point)) hits.Add(g);
            foreach (Transform child in t.children.ToArray()) Collect(child, point, hits);
        }

        static bool Hit(Graphic g, Vector2 point)
        {
            Canvas canvas = g.canvas;
            if (canvas == null || g.rectTransform == null) return false;
            Camera cam = CanvasCamera(canvas);
            if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, point, cam)) return false;
            bool groups = true;
            for (Transform t = g.transform; t != null; t = t.parent)
                foreach (Component c in t.GetComponents<Component>())
                {
                    if (c is Behaviour b && !b.enabled) continue;
                    if (c is CanvasGroup cg && groups)
                    {
                        if (!cg.blocksRaycasts) return false;
                        if (cg.ignoreParentGroups) groups = false;
                    }
                    if (c is ICanvasRaycastFilter f && !f.IsRaycastLocationValid(point, cam)) return false;
                }
            return true;
        }
    }
}
