// Stand-in for Odin Inspector (Sirenix): ButtonSizes: the members the game uses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sirenix.OdinInspector
{
	public enum ButtonSizes
	{
		Medium,
	}
}
