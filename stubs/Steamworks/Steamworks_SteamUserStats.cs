// Stand-in for Steamworks.NET: SteamUserStats (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Steamworks
{
	public static partial class SteamUserStats
	{
		public static bool RequestCurrentStats() { throw new System.NotImplementedException(); }
	}
}
