// Stand-in for the Unity engine: Vector2Int (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial struct Vector2Int
	{
		public int x { get; set; }
		public int y { get; set; }
		public Vector2Int(int x, int y) { }
		public static Vector2Int zero { get; set; }
		public static Vector2Int one { get; set; }
		public static Vector2Int operator +(Vector2Int a, Vector2Int b) { throw new System.NotImplementedException(); }
		public static Vector2Int operator -(Vector2Int a, Vector2Int b) { throw new System.NotImplementedException(); }
		public static Vector2Int operator /(Vector2Int a, int b) { throw new System.NotImplementedException(); }
		public static bool operator !=(Vector2Int a, Vector2Int b) { return !(a == b); }
		public static bool operator ==(Vector2Int lhs, Vector2Int rhs) { throw new System.NotImplementedException(); }
		public static implicit operator Vector2(Vector2Int v) { throw new System.NotImplementedException(); }
	}
}
