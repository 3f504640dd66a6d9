/*
 * Serializable wrapper around one concrete List of item amounts.
 */
using System;
using ZeroFormatter;
using System.Collections.Generic;

namespace Wish
{
	[ZeroFormattable]
    public class ItemRecipeInput
    {
        [Index(0)]
		public virtual List<ItemAmount> input { get; set; }
	}
}
