// Stand-in for the Unity engine: RaycastHit2D (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial struct RaycastHit2D
	{
		public Transform transform { get; set; }
		public Collider2D collider { get; set; }
		public static implicit operator bool(RaycastHit2D hit) { throw new System.NotImplementedException(); }
	}
}
