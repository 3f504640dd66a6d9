// Stand-in for the Unity engine: Screen (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Screen
	{
		public static int width { get; set; }
		public static int height { get; set; }
		public static Resolution[] resolutions { get; set; }
		public static void SetResolution(int width, int height, FullScreenMode fullscreenMode, int preferredRefreshRate) { throw new System.NotImplementedException(); }
	}
}
