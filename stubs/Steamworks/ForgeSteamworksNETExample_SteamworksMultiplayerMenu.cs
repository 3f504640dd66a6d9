// Stand-in for Steamworks.NET: SteamworksMultiplayerMenu (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace ForgeSteamworksNETExample
{
	public partial class SteamworksMultiplayerMenu : MonoBehaviour
	{
		public static CSteamID selectedLobby;
		public virtual void SetSelectedLobby(CSteamID steamId) { throw new System.NotImplementedException(); }
		public virtual void ConnectToServer() { throw new System.NotImplementedException(); }
		public virtual void HostServer() { throw new System.NotImplementedException(); }
	}
}
