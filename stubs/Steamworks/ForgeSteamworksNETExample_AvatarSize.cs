// Stand-in for Steamworks.NET: AvatarSize (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace ForgeSteamworksNETExample
{
	public enum AvatarSize
	{
	}
}
