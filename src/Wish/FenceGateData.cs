/*
 * Serializable gate state: a variation number and whether the gate is open.
 */
using System;
using ZeroFormatter;

namespace Wish
{
	[ZeroFormattable]
    public class FenceGateData
    {
        [Index(0)]
		public virtual int variation { get; set; }

        [Index(1)]
		public virtual bool open { get; set; }
	}
}
