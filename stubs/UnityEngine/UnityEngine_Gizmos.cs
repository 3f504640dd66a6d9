// Stand-in for the Unity engine: Gizmos (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Gizmos
	{
		public static void DrawIcon(Vector3 center, string name) { throw new System.NotImplementedException(); }
	}
}
