// Stand-in for the Unity engine: Debug (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Debug
	{
		public static void Log(object message) { throw new System.NotImplementedException(); }
		public static void LogError(object message) { throw new System.NotImplementedException(); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { throw new System.NotImplementedException(); }
	}
}
