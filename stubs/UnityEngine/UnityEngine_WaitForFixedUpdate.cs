// Stand-in for the Unity engine: WaitForFixedUpdate, the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class WaitForFixedUpdate : YieldInstruction
	{
	}
}
