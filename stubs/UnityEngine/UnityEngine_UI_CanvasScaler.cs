// Stand-in for the Unity engine: CanvasScaler (keeps its scale factor).
namespace UnityEngine.UI
{
	public partial class CanvasScaler : UIBehaviour
	{
		public virtual float scaleFactor { get; set; } = 1f;
	}
}
