using System;
using System.Collections;
using System.Collections.Generic;

namespace Wish
{
	public enum SwingAnimation
	{
		SpellCharge,
		SpellCast,
		None,
		UseItem,
		VerticalSlash,
		Pull,
		SpearStab,
		CowDeath,
		Push,
		ItemHold,
	}
}
