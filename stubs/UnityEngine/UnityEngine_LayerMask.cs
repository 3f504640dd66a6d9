// Stand-in for the Unity engine: LayerMask (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial struct LayerMask
	{
		public static int NameToLayer(string layerName) { throw new System.NotImplementedException(); }
		public static implicit operator int(LayerMask mask) { throw new System.NotImplementedException(); }
	}
}
