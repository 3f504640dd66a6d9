// Stand-in for the Unity engine: Screen, a 1920x1080 display whose resolution the game may change.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Screen
	{
		/// <summary>
		/// Applies at once here; Unity switches resolution only when the frame ends.
		/// </summary>
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static Resolution[] resolutions
		{
			get
			{
				return new[]
				{
					new Resolution { width = 1280, height = 720, refreshRate = 60 },
					new Resolution { width = 1600, height = 900, refreshRate = 60 },
					new Resolution { width = 1920, height = 1080, refreshRate = 60 },
				};
			}
		}
		public static void SetResolution(int width, int height, FullScreenMode fullscreenMode, int preferredRefreshRate)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}
}
