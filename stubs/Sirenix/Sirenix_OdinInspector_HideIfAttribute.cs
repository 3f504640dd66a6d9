// Stand-in for Odin Inspector (Sirenix): HideIfAttribute (skeleton; members the game calls).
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
