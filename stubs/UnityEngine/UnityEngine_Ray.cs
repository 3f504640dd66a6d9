// Stand-in for the Unity engine: Ray (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial struct Ray
	{
	}
}
