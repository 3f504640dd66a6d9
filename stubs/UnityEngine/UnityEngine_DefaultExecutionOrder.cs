// Stand-in for the Unity engine: DefaultExecutionOrder (lower orders get their messages first).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class DefaultExecutionOrder : Attribute
	{
		public DefaultExecutionOrder(int order) { this.order = order; }
		public int order { get; }
	}
}
