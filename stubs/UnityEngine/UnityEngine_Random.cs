// Stand-in for the Unity engine: Random (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Random
	{
		public static float Range(float minInclusive, float maxInclusive) { throw new System.NotImplementedException(); }
		public static int Range(int minInclusive, int maxExclusive) { throw new System.NotImplementedException(); }
		public static float value { get; set; }
		public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax, float alphaMin, float alphaMax) { throw new System.NotImplementedException(); }
	}
}
