using System;
using System.Collections;
using System.Collections.Generic;

namespace Wish
{
	public enum PlayerSpecies
	{
		Naga,
		Lomi,
		Feran,
		Croaken,
	}
}
