/*
 * Serializable crafting table state: a start time, a list of craft entries and a list of finished
 * item amounts.
 */
using System;
using ZeroFormatter;
using System.Collections.Generic;

namespace Wish
{
	[ZeroFormattable]
    public class CraftingTableData
    {
        [Index(0)]
		public virtual float timeStart { get; set; }

        [Index(1)]
		public virtual IList<ItemCraftInfo> items { get; set; }

        [Index(2)]
		public virtual IList<ItemAmount> completeItems { get; set; }
	}
}
