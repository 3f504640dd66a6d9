// Stand-in for the Unity engine: Rigidbody2D (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Rigidbody2D : Component
	{
		public virtual Vector2 velocity { get; set; }
		public virtual Vector2 position { get; set; }
		public virtual void AddForce(Vector2 force) { throw new System.NotImplementedException(); }
	}
}
