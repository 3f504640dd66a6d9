using System;
using System.Collections;
using System.Collections.Generic;

namespace Wish
{
	public enum ItemType
	{
		Pet,
		Normal,
		Armor,
		Animal,
		WateringCan,
		Crop,
		Fish,
		Food,
	}
}
