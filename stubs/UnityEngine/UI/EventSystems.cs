// Stand-in for the Unity engine: the pointer handler interfaces and PointerEventData that a host fills and sends.
namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

	public class PointerEventData
	{
		public PointerEventData() { }
		public Vector2 position { get; set; }
	}
}
