// Stand-in for the Unity engine: Coroutine (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class Coroutine : YieldInstruction
	{
	}
}
