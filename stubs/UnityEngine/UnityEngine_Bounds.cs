// Stand-in for the Unity engine: Bounds (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial struct Bounds
	{
		public Vector3 center { get; set; }
	}
}
