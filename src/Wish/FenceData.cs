/*
 * Serializable fence state that holds a single variation number at index 0.
 */
using System;
using ZeroFormatter;

namespace Wish
{
	[ZeroFormattable]
    public class FenceData
    {
        [Index(0)]
		public virtual int variation { get; set; }
	}
}
