// Stand-in for the Unity engine: Vector3 (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial struct Vector3
	{
		public float x;
		public float y;
		public float z;
		public Vector3(float x, float y, float z) { }
		public Vector3(float x, float y) { }
		public static Vector3 zero { get; set; }
		public static Vector3 one { get; set; }
		public static Vector3 up { get; set; }
		public static Vector3 down { get; set; }
		public static Vector3 left { get; set; }
		public static Vector3 right { get; set; }
		public static Vector3 forward { get; set; }
		public float magnitude { get; set; }
		public Vector3 normalized { get { throw new System.NotImplementedException(); } }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { throw new System.NotImplementedException(); }
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t) { throw new System.NotImplementedException(); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { throw new System.NotImplementedException(); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { throw new System.NotImplementedException(); }
		public static Vector3 operator *(Vector3 a, float d) { throw new System.NotImplementedException(); }
		public static Vector3 operator /(Vector3 a, float d) { throw new System.NotImplementedException(); }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public static bool operator ==(Vector3 lhs, Vector3 rhs) { throw new System.NotImplementedException(); }
	}
}
