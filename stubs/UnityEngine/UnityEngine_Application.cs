// Stand-in for the Unity engine: Application (paths on disk, quitting).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static partial class Application
	{
		/// <summary>WISH_PERSISTENT_DATA_PATH if set (tests use a temporary folder), else a folder under the user's local data.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("WISH_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Wish");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static string streamingAssetsPath { get { return AppContext.BaseDirectory + "StreamingAssets"; } }
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static bool isPlaying { get { return true; } }
		public static bool CanStreamedLevelBeLoaded(string levelName) { return StandIn.BuildIndexOf(levelName) >= 0; }
		public static void Quit()
		{
			if (StandIn.QuitRequested) return;
			StandIn.QuitRequested = true;
			StandIn.SendQuit();
		}
		public static void OpenURL(string url) { }
	}
}
