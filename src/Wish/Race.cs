using System;
using System.Collections;
using System.Collections.Generic;

namespace Wish
{
	public enum Race
	{
		Human,
		Elf,
		Angel,
		Demon,
		Amari,
		Naga,
		Elemental,
	}
}
