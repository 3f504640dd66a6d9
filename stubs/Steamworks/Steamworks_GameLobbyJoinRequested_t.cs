// Stand-in for Steamworks.NET: GameLobbyJoinRequested_t: the members the game uses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Steamworks
{
	public partial struct GameLobbyJoinRequested_t
	{
		public CSteamID m_steamIDLobby;
	}
}
