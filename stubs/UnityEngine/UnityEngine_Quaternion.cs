// Stand-in for the Unity engine: Quaternion (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial struct Quaternion
	{
		public static Quaternion identity { get; set; }
		public static Quaternion Euler(float x, float y, float z) { throw new System.NotImplementedException(); }
	}
}
