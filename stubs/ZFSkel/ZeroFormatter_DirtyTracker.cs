// Stand-in for ZeroFormatter: DirtyTracker (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZeroFormatter
{
	public partial class DirtyTracker
	{
		public virtual bool IsDirty { get; set; }
		public virtual void Dirty() { throw new System.NotImplementedException(); }
		public virtual DirtyTracker CreateChild() { throw new System.NotImplementedException(); }
	}
}
