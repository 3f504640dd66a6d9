// Stand-in for the Unity engine: Mesh (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class Mesh : Object
	{
		public Vector3[] vertices { get; set; }
		public int[] triangles { get; set; }
		public Vector2[] uv { get; set; }
		public Vector3[] normals { get; set; }
		public void RecalculateNormals() { throw new System.NotImplementedException(); }
	}
}
