// Stand-in for the Unity engine: PointerEventData (what a test's pointer event carries).
namespace UnityEngine.EventSystems
{
	public partial class PointerEventData : BaseEventData
	{
		public enum InputButton
		{
			Left,
			Right,
			Middle,
		}
		public Vector2 position { get; set; }
		public InputButton button { get; set; }
		public GameObject pointerEnter { get; set; }
		public int clickCount { get; set; } = 1;
	}
}
