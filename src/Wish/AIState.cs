using System;
using System.Collections;
using System.Collections.Generic;

namespace Wish
{
	public enum AIState
	{
		Still,
		Wander,
		Chase,
		Death,
		Pathing,
		Follow,
		Pet,
		Attack,
		Idle,
	}
}
