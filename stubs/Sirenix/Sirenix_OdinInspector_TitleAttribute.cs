// Stand-in for Odin Inspector (Sirenix): TitleAttribute (skeleton; members the game calls).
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
