// Stand-in for Odin Inspector (Sirenix): HideIfAttribute: the members the game uses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sirenix.OdinInspector
{
	public partial class HideIfAttribute : Attribute
	{
		public HideIfAttribute(string condition, bool animate = true) { }
	}
}
