// Stand-in for the Unity engine: FilterMode (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FilterMode
	{
		Point,
	}
}
