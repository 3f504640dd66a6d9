// Stand-in for Odin Inspector (Sirenix): StringExtensions_Placeholder (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sirenix.Utilities
{
	public static partial class StringExtensions_Placeholder
	{
		public static bool IsNullOrWhitespace(this string str) { throw new System.NotImplementedException(); }
	}
}
