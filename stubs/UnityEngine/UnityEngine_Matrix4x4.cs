// Stand-in for the Unity engine: Matrix4x4 (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial struct Matrix4x4
	{
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) { throw new System.NotImplementedException(); }
	}
}
