// Stand-in for the Unity engine: Graphic (keeps its colour; draws nothing).
namespace UnityEngine.UI
{
	public partial class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public virtual bool raycastTarget { get; set; } = true;
	}
}
