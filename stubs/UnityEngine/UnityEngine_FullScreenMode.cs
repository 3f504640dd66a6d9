// Stand-in for the Unity engine: FullScreenMode.
namespace UnityEngine
{
	public enum FullScreenMode
	{
		ExclusiveFullScreen,
		FullScreenWindow,
		MaximizedWindow,
		Windowed,
	}
}
