// Stand-in for the Unity engine: ITilemap (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
	public partial class ITilemap
	{
	}
}
