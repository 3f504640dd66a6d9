// Stand-in for the Unity engine: Physics2D (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) { throw new System.NotImplementedException(); }
		public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) { throw new System.NotImplementedException(); }
		public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction) { throw new System.NotImplementedException(); }
	}
}
