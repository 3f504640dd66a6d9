// Stand-in for the Unity engine: Application (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Application
	{
		public static string persistentDataPath { get; set; }
		public static string streamingAssetsPath { get; set; }
		public static bool isPlaying { get; set; }
		public static bool CanStreamedLevelBeLoaded(string levelName) { throw new System.NotImplementedException(); }
		public static void Quit() { throw new System.NotImplementedException(); }
		public static void OpenURL(string url) { throw new System.NotImplementedException(); }
	}
}
