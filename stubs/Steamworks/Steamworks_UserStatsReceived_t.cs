// Stand-in for Steamworks.NET: UserStatsReceived_t (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Steamworks
{
	public partial struct UserStatsReceived_t
	{
	}
}
