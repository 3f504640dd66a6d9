/*
 * Serializable crop state: the day it was planted, its growth stage, its fertilizer type and a
 * watered flag.
 */
using System;
using ZeroFormatter;

namespace Wish
{
	[ZeroFormattable]
    public class CropSaveData
    {
        [Index(0)]
		public virtual int dayPlanted { get; set; }

        /// <summary>
        /// Index 1 is skipped, but the formatter still reserves a header slot for it.
        /// </summary>
        [Index(2)]
		public virtual int stage { get; set; }

        [Index(3)]
		public virtual FertilizerType fertilizerType { get; set; }

        [Index(4)]
		public virtual bool watered { get; set; }
	}
}
