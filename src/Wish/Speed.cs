using System;
using System.Collections;
using System.Collections.Generic;

namespace Wish
{
	public enum Speed
	{
		x0,
		x1,
		x10,
		x100,
		x1000,
	}
}
