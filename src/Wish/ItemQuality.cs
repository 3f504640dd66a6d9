using System;
using System.Collections;
using System.Collections.Generic;

namespace Wish
{
	public enum ItemQuality
	{
		None,
		Normal,
		Rare,
		Epic,
		Legendary,
	}
}
