// Stand-in for the Unity engine: Vector4 (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial struct Vector4
	{
		public float x;
		public float z;
		public Vector4(float x, float y, float z, float w) { }
	}
}
