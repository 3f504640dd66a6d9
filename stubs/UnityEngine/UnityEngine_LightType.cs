// Stand-in for the Unity engine: LightType.
namespace UnityEngine
{
	public enum LightType
	{
		Spot,
		Directional,
		Point,
	}
}
