// Stand-in for Unity: EventSystem, pointer event data, raycast results and pointer handler interfaces. Not Unity's code; a plain replacement so the game runs here.
namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }

    public class PointerEventData
    {
        /// <summary>
        /// The event system argument is ignored in this stub; Unity's PointerEventData keeps it.
        /// </summary>
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public RaycastResult(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }

        public GameObject gameObject { get; set; }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
