/*
 * Serializable record player state: an on flag and a record ID.
 */
using System;
using ZeroFormatter;

namespace Wish
{
	[ZeroFormattable]
    public class RecordPlayerData
    {
		[Index(0)]
		public virtual bool on { get; set; }

        [Index(1)]
		public virtual int recordID { get; set; }
        
	}
}
