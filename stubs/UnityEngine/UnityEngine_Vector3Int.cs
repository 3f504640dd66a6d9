// Stand-in for the Unity engine: Vector3Int (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial struct Vector3Int
	{
		public int x { get; set; }
		public int y { get; set; }
		public int z { get; set; }
		public Vector3Int(int x, int y, int z) { }
		public static Vector3Int zero { get; set; }
		public static Vector3Int operator +(Vector3Int a, Vector3Int b) { throw new System.NotImplementedException(); }
		public static Vector3Int operator *(Vector3Int a, int b) { throw new System.NotImplementedException(); }
		public static Vector3Int operator /(Vector3Int a, int b) { throw new System.NotImplementedException(); }
		public static bool operator !=(Vector3Int a, Vector3Int b) { return !(a == b); }
		public static bool operator ==(Vector3Int lhs, Vector3Int rhs) { throw new System.NotImplementedException(); }
		public static implicit operator Vector3(Vector3Int v) { throw new System.NotImplementedException(); }
	}
}
