// Stand-in for the Unity engine: Canvas (keeps its sorting; draws nothing).
namespace UnityEngine
{
	public partial class Canvas : Behaviour
	{
		public virtual int sortingOrder { get; set; }
		public virtual bool overrideSorting { get; set; }
	}
}
