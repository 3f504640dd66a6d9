// Stand-in for the Unity engine: CursorMode, the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CursorMode
	{
		ForceSoftware,
	}
}
