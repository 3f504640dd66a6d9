// Stand-in for Odin Inspector (Sirenix): OnValueChangedAttribute: the members the game uses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sirenix.OdinInspector
{
	public partial class OnValueChangedAttribute : Attribute
	{
		public OnValueChangedAttribute(string action) { }
	}
}
