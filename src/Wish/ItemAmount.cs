/*
 * Serializable pair of an item and a count, used by the crafting lists.
 */
using System;
using ZeroFormatter;

namespace Wish
{
	[ZeroFormattable]
    public class ItemAmount
    {
        [Index(0)]
		public virtual Item item { get; set; }

        [Index(1)]
		public virtual int amount { get; set; }
	}
}
