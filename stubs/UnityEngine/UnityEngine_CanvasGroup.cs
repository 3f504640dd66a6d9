// Stand-in for the Unity engine: CanvasGroup (keeps its values).
namespace UnityEngine
{
	public partial class CanvasGroup : Behaviour
	{
		public virtual float alpha { get; set; } = 1f;
		public virtual bool blocksRaycasts { get; set; } = true;
		public virtual bool interactable { get; set; } = true;
	}
}
