// Stand-in for the Unity engine: Mathf (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Mathf
	{
		public const float PI = 3.1415927f;
		public const float Deg2Rad = 0.017453292f;
		public static float Clamp(float value, float min, float max) { throw new System.NotImplementedException(); }
		public static int Clamp(int value, int min, int max) { throw new System.NotImplementedException(); }
		public static float Clamp01(float value) { throw new System.NotImplementedException(); }
		public static int RoundToInt(float f) { throw new System.NotImplementedException(); }
		public static int CeilToInt(float f) { throw new System.NotImplementedException(); }
		public static float Abs(float f) { throw new System.NotImplementedException(); }
		public static float Lerp(float a, float b, float t) { throw new System.NotImplementedException(); }
		public static float LerpUnclamped(float a, float b, float t) { throw new System.NotImplementedException(); }
		public static float InverseLerp(float a, float b, float value) { throw new System.NotImplementedException(); }
		public static float Sqrt(float f) { throw new System.NotImplementedException(); }
		public static float Sign(float f) { throw new System.NotImplementedException(); }
		public static float Cos(float f) { throw new System.NotImplementedException(); }
		public static float Sin(float f) { throw new System.NotImplementedException(); }
		public static float Pow(float f, float p) { throw new System.NotImplementedException(); }
		public static float Log(float f) { throw new System.NotImplementedException(); }
		public static float Min(float a, float b) { throw new System.NotImplementedException(); }
		public static int Min(int a, int b) { throw new System.NotImplementedException(); }
		public static float Max(float a, float b) { throw new System.NotImplementedException(); }
		public static int Max(int a, int b) { throw new System.NotImplementedException(); }
		public static float PerlinNoise(float x, float y) { throw new System.NotImplementedException(); }
		public static bool Approximately(float a, float b) { throw new System.NotImplementedException(); }
	}
}
