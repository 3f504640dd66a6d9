// Stand-in for Odin Inspector (Sirenix): TitleAttribute: the members the game uses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sirenix.OdinInspector
{
	public partial class TitleAttribute : Attribute
	{
		public TitleAttribute(string title) { }
	}
}
