// Stand-in for Odin Inspector (Sirenix): PropertyOrderAttribute (skeleton; members the game calls).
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
