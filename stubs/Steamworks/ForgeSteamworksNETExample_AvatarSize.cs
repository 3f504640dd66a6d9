// Stand-in for Steamworks.NET: AvatarSize: the members the game uses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace ForgeSteamworksNETExample
{
	public enum AvatarSize
	{
	}
}
