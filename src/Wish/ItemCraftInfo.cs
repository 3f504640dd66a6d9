/*
 * Serializable craft entry: a craft time, an item with its amount, and a list of input item
 * amounts; lists of these fill CraftingTableData.items.
 */
using System;
using ZeroFormatter;
using System.Collections.Generic;

namespace Wish
{
	[ZeroFormattable]
    public class ItemCraftInfo
    {
        [Index(0)]
		public virtual float craftTime { get; set; }

        [Index(1)]
		public virtual Item item { get; set; }

        [Index(2)]
		public virtual int amount { get; set; }

        [Index(3)]
		public virtual IList<ItemAmount> input { get; set; }
	}
}
