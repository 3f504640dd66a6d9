// Stand-in for Odin Inspector (Sirenix): ButtonAttribute: the members the game uses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sirenix.OdinInspector
{
	public partial class ButtonAttribute : Attribute
	{
		public ButtonAttribute() { }
		public ButtonAttribute(ButtonSizes buttonSize) { }
	}
}
