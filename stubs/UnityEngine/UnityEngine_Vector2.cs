// Stand-in for the Unity engine: Vector2 (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial struct Vector2
	{
		public float x;
		public float y;
		public Vector2(float x, float y) { }
		public static Vector2 zero { get; set; }
		public static Vector2 one { get; set; }
		public static Vector2 up { get; set; }
		public static Vector2 down { get; set; }
		public static Vector2 left { get; set; }
		public static Vector2 right { get; set; }
		public float magnitude { get; set; }
		public float sqrMagnitude { get; set; }
		public Vector2 normalized { get { throw new System.NotImplementedException(); } }
		public static float Distance(Vector2 a, Vector2 b) { throw new System.NotImplementedException(); }
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { throw new System.NotImplementedException(); }
		public static Vector2 operator +(Vector2 a, Vector2 b) { throw new System.NotImplementedException(); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { throw new System.NotImplementedException(); }
		public static Vector2 operator -(Vector2 a) { throw new System.NotImplementedException(); }
		public static Vector2 operator *(Vector2 a, float d) { throw new System.NotImplementedException(); }
		public static Vector2 operator /(Vector2 a, float d) { throw new System.NotImplementedException(); }
		public static bool operator ==(Vector2 lhs, Vector2 rhs) { throw new System.NotImplementedException(); }
		public static bool operator !=(Vector2 lhs, Vector2 rhs) { throw new System.NotImplementedException(); }
		public static implicit operator Vector2(Vector3 v) { throw new System.NotImplementedException(); }
		public static implicit operator Vector3(Vector2 v) { throw new System.NotImplementedException(); }
		public string ToString(string format) { throw new System.NotImplementedException(); }
	}
}
