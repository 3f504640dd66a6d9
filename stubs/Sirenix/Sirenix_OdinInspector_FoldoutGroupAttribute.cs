// Stand-in for Odin Inspector (Sirenix): FoldoutGroupAttribute (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sirenix.OdinInspector
{
	public partial class FoldoutGroupAttribute : Attribute
	{
		public FoldoutGroupAttribute(string groupName) { }
	}
}
