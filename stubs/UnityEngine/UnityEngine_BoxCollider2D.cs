// Stand-in for the Unity engine: BoxCollider2D (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class BoxCollider2D : Collider2D
	{
		public virtual Vector2 size { get; set; }
	}
}
