// Stand-in for Forge networking: BMSLog, the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace BeardedManStudios.Forge.Logging
{
	public static partial class BMSLog
	{
		public enum Logtype
		{
		}
	}
}
