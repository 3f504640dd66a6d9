// Stand-in for Odin Inspector (Sirenix): ButtonSizes (skeleton; members the game calls).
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
