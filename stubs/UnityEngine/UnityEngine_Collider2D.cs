// Stand-in for the Unity engine: Collider2D (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Collider2D : Behaviour
	{
		public virtual Rigidbody2D attachedRigidbody { get; set; }
		public virtual bool isTrigger { get; set; }
		public virtual Bounds bounds { get; set; }
		public virtual Vector2 offset { get; set; }
	}
}
