using System;
using System.Collections;
using System.Collections.Generic;

namespace Wish
{
	public enum ArmorType
	{
		Hat,
		Top,
		Bottom,
		Chest,
		Event,
		Pants,
		Gloves,
		Back,
		Ring,
		Amulet,
		Keepsake,
	}
}
