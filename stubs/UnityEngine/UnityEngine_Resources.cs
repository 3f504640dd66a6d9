// Stand-in for the Unity engine: Resources (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Resources
	{
		public static T Load<T>(string path) where T : Object { throw new System.NotImplementedException(); }
		public static T[] LoadAll<T>(string path) where T : Object { throw new System.NotImplementedException(); }
		public static AsyncOperation UnloadUnusedAssets() { throw new System.NotImplementedException(); }
	}
}
