// Stand-in for the Unity engine: Resources, reading the game's assets from text files beside the program
// (Resources/<path>.json: a "$type" and the fields by name; Resources/<path>.txt: a TextAsset).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Resources
	{
		public static T Load<T>(string path) where T : Object { return AssetFolder.Resources.Load(path, typeof(T)) as T; }
		public static T[] LoadAll<T>(string path) where T : Object { return AssetFolder.Resources.LoadAll(path, typeof(T)).ConvertAll(o => (T)o).ToArray(); }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation().Begin(1, null); }
	}
}
