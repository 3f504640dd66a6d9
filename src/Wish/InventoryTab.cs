using System;
using System.Collections;
using System.Collections.Generic;

namespace Wish
{
	public enum InventoryTab
	{
		Pause,
		Inventory,
		SkillTree,
		QuestList,
		Map,
	}
}
