// Stand-in for the Unity engine: MeshFilter (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class MeshFilter : Component
	{
		public virtual Mesh mesh { get; set; }
		public virtual Mesh sharedMesh { get; set; }
	}
}
