// Stand-in for Odin Inspector (Sirenix): FoldoutGroupAttribute: the members the game uses.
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
