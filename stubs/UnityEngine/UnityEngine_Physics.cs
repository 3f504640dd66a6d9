// Stand-in for the Unity engine: Physics (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Physics
	{
		public static bool queriesHitTriggers { get; set; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { throw new System.NotImplementedException(); }
		public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance, int layerMask) { throw new System.NotImplementedException(); }
	}
}
