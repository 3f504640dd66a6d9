// Stand-in for the Unity engine: HeaderAttribute, the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}
}
