// Stand-in for the Unity engine (UnityEngine.EventSystems): PointerEventData.
namespace UnityEngine.EventSystems
{
	public class PointerEventData : BaseEventData
	{
		public Vector2 position { get; set; }
		public int clickCount { get; set; }
	}
}
