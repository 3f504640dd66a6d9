// Stand-in for the Unity engine: LightShadows (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum LightShadows
	{
		Soft,
		None,
	}
}
