// Stand-in for ZeroFormatter: IgnoreFormatAttribute (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZeroFormatter
{
	public partial class IgnoreFormatAttribute : Attribute
	{
	}
}
