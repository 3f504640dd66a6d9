// Stand-in for the Unity engine: RangeAttribute, the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}
}
