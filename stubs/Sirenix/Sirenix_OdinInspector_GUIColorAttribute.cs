// Stand-in for Odin Inspector (Sirenix): GUIColorAttribute: the members the game uses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sirenix.OdinInspector
{
	public partial class GUIColorAttribute : Attribute
	{
		public GUIColorAttribute(string getColor) { }
	}
}
