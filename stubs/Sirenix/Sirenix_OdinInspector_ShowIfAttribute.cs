// Stand-in for Odin Inspector (Sirenix): ShowIfAttribute: the members the game uses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sirenix.OdinInspector
{
	public partial class ShowIfAttribute : Attribute
	{
		public ShowIfAttribute(string condition, bool animate = true) { }
		public ShowIfAttribute(string condition, object optionalValue, bool animate = true) { }
	}
}
