// Stand-in for Odin Inspector (Sirenix): ButtonAttribute (skeleton; members the game calls).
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
