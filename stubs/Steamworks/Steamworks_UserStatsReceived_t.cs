// Stand-in for Steamworks.NET: UserStatsReceived_t: the members the game uses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Steamworks
{
	public partial struct UserStatsReceived_t
	{
	}
}
