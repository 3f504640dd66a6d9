// Stand-in for the Unity engine: DefaultExecutionOrder (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class DefaultExecutionOrder : Attribute
	{
		public DefaultExecutionOrder(int order) { }
	}
}
