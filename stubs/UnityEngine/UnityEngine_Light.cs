// Stand-in for the Unity engine: Light (keeps its settings; lights nothing).
namespace UnityEngine
{
	public partial class Light : Behaviour
	{
		public virtual float intensity { get; set; } = 1f;
		public virtual Color color { get; set; } = Color.white;
		public virtual float range { get; set; } = 10f;
		public virtual float shadowStrength { get; set; } = 1f;
		public virtual LightShadows shadows { get; set; } = LightShadows.None;
		public virtual LightShadowResolution shadowResolution { get; set; }
		public virtual float shadowNormalBias { get; set; } = 0.4f;
		public virtual LightType type { get; set; } = LightType.Point;
	}
}
