// Stand-in for the Unity engine: BoundsInt (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial struct BoundsInt
	{
		public Vector3Int size { get; set; }
	}
}
