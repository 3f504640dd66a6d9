// Stand-in for the Unity engine: Input (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Input
	{
		public static bool GetKey(KeyCode key) { throw new System.NotImplementedException(); }
		public static bool GetKeyDown(KeyCode key) { throw new System.NotImplementedException(); }
		public static bool GetKeyUp(KeyCode key) { throw new System.NotImplementedException(); }
		public static bool GetMouseButton(int button) { throw new System.NotImplementedException(); }
		public static bool GetMouseButtonDown(int button) { throw new System.NotImplementedException(); }
		public static float GetAxis(string axisName) { throw new System.NotImplementedException(); }
		public static Vector3 mousePosition { get; set; }
		public static bool anyKey { get; set; }
	}
}
