// Stand-in for the Unity engine: Texture (its size and filter; no pixels).
namespace UnityEngine
{
	public partial class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public virtual FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}
}
