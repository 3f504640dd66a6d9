// Stand-in for Steamworks.NET: SteamApps (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Steamworks
{
	public static partial class SteamApps
	{
		public static bool BIsDlcInstalled(AppId_t appID) { throw new System.NotImplementedException(); }
	}
}
