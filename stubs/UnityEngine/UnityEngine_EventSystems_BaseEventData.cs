// Stand-in for the Unity engine: BaseEventData (the base of the events passed to UI handlers).
namespace UnityEngine.EventSystems
{
	public partial class BaseEventData
	{
		public bool used { get; private set; }
		public void Use() { used = true; }
	}
}
