// Stand-in for the Unity engine: WaitForSeconds (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class WaitForSeconds : YieldInstruction
	{
		public WaitForSeconds(float seconds) { }
	}
}
