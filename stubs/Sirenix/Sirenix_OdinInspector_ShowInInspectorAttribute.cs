// Stand-in for Odin Inspector (Sirenix): ShowInInspectorAttribute (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sirenix.OdinInspector
{
	public partial class ShowInInspectorAttribute : Attribute
	{
	}
}
