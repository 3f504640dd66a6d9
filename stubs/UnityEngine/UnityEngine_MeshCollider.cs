// Stand-in for the Unity engine: MeshCollider (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class MeshCollider : Collider
	{
		public virtual Mesh sharedMesh { get; set; }
	}
}
