// Stand-in for the Unity engine: DepthTextureMode (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum DepthTextureMode
	{
		Depth,
	}
}
