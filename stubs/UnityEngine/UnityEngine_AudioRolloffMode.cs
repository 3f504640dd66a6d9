// Stand-in for the Unity engine: AudioRolloffMode.
namespace UnityEngine
{
	public enum AudioRolloffMode
	{
		Logarithmic,
		Linear,
		Custom,
	}
}
