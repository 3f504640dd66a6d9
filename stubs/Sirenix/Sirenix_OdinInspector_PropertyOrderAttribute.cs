// Stand-in for Odin Inspector (Sirenix): PropertyOrderAttribute: the members the game uses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sirenix.OdinInspector
{
	public partial class PropertyOrderAttribute : Attribute
	{
		public PropertyOrderAttribute(float order) { }
	}
}
