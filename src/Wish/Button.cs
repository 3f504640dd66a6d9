using System;
using System.Collections;
using System.Collections.Generic;

namespace Wish
{
	public enum Button
	{
		Interact,
		Use2,
		Up,
		Left,
		Down,
		Right,
		Jump,
		Spell1,
		Spell2,
		Inventory,
		Skills,
		Quests,
		Map,
		Emote1,
		Emote2,
		Emote3,
		Emote4,
		Emote5,
		Emote6,
		Swing,
		Continue,
		Back,
		InventorySlot1,
		InventorySlot2,
		InventorySlot3,
		InventorySlot4,
		InventorySlot5,
		InventorySlot6,
		InventorySlot7,
		InventorySlot8,
		InventorySlot9,
		InventorySlot10,
		Emote7,
		Escape,
		SwapActionbar,
	}
}
