// Stand-in for ZeroFormatter: IndexAttribute (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZeroFormatter
{
	public partial class IndexAttribute : Attribute
	{
		public IndexAttribute(int index) { }
	}
}
