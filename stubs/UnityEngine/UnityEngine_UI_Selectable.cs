// Stand-in for the Unity engine: Selectable (interactable unless it or a CanvasGroup above it says no).
namespace UnityEngine.UI
{
	public partial class Selectable : UIBehaviour
	{
		public virtual bool interactable { get; set; } = true;
		public virtual ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
		public virtual bool IsInteractable()
		{
			if (!interactable || !isActiveAndEnabled) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled && !group.interactable) return false;
			}
			return true;
		}
	}
}
