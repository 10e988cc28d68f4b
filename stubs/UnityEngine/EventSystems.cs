// Stand-in for the engine's event system: the handler interfaces, PointerEventData and EventSystem.current,
// which tells whether a pointer is over a UI graphic that takes raycasts.
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }

    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public abstract class UIBehaviour : MonoBehaviour { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        void OnEnable() => current = this;

        void OnDisable()
        {
            if (current == this) current = null;
        }

        // pointerId -1 is the mouse, others a touch's fingerId. A screen-space UI: a graphic's rectangle is its
        // position and size in pixels; it counts when it takes raycasts, under an enabled Canvas with a
        // GraphicRaycaster and no CanvasGroup that blocks raycasts.
        public bool IsPointerOverGameObject(int pointerId)
        {
            Vector2 point;
            if (pointerId < 0) point = Input.mousePosition;
            else if (Input.touches.Any(t => t.fingerId == pointerId)) point = Input.touches.First(t => t.fingerId == pointerId).position;
            else return false;
            return Engine.FindAll(typeof(Graphic)).Cast<Graphic>().Any(g => g.enabled && g.raycastTarget && Hit(g, point));
        }

        static bool Hit(Graphic g, Vector2 point)
        {
            Canvas canvas = g.GetComponentInParent<Canvas>();
            if (canvas == null || !canvas.enabled) return false;
            var raycaster = canvas.GetComponent<GraphicRaycaster>();
            if (raycaster == null || !raycaster.enabled) return false;
            for (Transform t = g.transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.blocksRaycasts) return false;
                if (group != null && group.enabled && group.ignoreParentGroups) break;
            }
            Vector3 p = g.transform.position, s = g.transform.lossyScale;
            Vector2 size = g.rectTransform != null ? g.rectTransform.sizeDelta : Vector2.zero;
            return System.Math.Abs(point.x - p.x) <= size.x * System.Math.Abs(s.x) / 2 && System.Math.Abs(point.y - p.y) <= size.y * System.Math.Abs(s.y) / 2;
        }
    }
}
