// Stand-in for the Unity engine: TileFlags (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
	public enum TileFlags
	{
		None,
	}
}
