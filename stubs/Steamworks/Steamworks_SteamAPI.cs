// Stand-in for Steamworks.NET: SteamAPI (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Steamworks
{
	public static partial class SteamAPI
	{
		public static bool Init() { throw new System.NotImplementedException(); }
	}
}
