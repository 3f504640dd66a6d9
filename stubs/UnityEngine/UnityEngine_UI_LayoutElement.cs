// Stand-in for the Unity engine: LayoutElement (keeps its sizes; -1 means unset).
namespace UnityEngine.UI
{
	public partial class LayoutElement : UIBehaviour
	{
		public virtual float minWidth { get; set; } = -1f;
		public virtual float minHeight { get; set; } = -1f;
		public virtual float preferredWidth { get; set; } = -1f;
		public virtual float preferredHeight { get; set; } = -1f;
	}
}
