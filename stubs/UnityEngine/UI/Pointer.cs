// Stand-in for Unity's pointer events, Input.mousePosition, Camera.main and RectTransformUtility.
using UnityEngine;

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 delta;
    }
}

namespace UnityEngine
{
    public static class Input
    {
        // Screen pixels, origin bottom-left; set by the stand-in player's press and drag.
        public static Vector3 mousePosition { get; internal set; }
    }

    public sealed class Camera
    {
        /// <summary>
        /// Never null here, unlike Unity's Camera.main.
        /// </summary>
        public static Camera main { get; } = new Camera();

        private Camera()
        {
        }

        // Screen pixel to world: (p - screen centre) × 0.01.
        internal Vector2 ScreenToWorld(Vector2 p)
        {
            return new Vector2((p.x - Screen.width / 2f) * 0.01f, (p.y - Screen.height / 2f) * 0.01f);
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Always true here, using only position and lossy scale, unlike Unity, which can answer
        /// false.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector2 world = (cam ?? Camera.main).ScreenToWorld(screenPoint);
            Vector3 origin = rect.position;
            Vector3 scale = rect.lossyScale;
            localPoint = new Vector2((world.x - origin.x) / scale.x, (world.y - origin.y) / scale.y);
            return true;
        }
    }
}
