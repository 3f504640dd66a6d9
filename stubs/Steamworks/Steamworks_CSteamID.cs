// Stand-in for Steamworks.NET: CSteamID (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Steamworks
{
	public partial struct CSteamID
	{
		public static readonly CSteamID Nil;
		public static bool operator ==(CSteamID x, CSteamID y) { throw new System.NotImplementedException(); }
		public static bool operator !=(CSteamID x, CSteamID y) { return !(x == y); }
	}
}
