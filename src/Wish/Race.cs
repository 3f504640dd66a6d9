using System;
using System.Collections;
using System.Collections.Generic;

namespace Wish
{
	public enum Race
	{
		Human,
		Naga,
		Angel,
		Demon,
		Elf,
		Amari,
		Elemental,
	}
}
