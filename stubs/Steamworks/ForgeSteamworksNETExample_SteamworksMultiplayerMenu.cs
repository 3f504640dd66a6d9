// Stand-in for the Forge Steamworks.NET example: SteamworksMultiplayerMenu, the Steam lobby menu; with no Steam client it connects to nothing.
namespace ForgeSteamworksNETExample
{
	public partial class SteamworksMultiplayerMenu : MonoBehaviour
	{
		public static CSteamID selectedLobby;

		public virtual void SetSelectedLobby(CSteamID steamId)
		{
			selectedLobby = steamId;
		}

		public virtual void ConnectToServer()
		{
			Debug.LogError("Steam is not running: cannot join lobby " + selectedLobby);
		}

		public virtual void HostServer()
		{
			Debug.LogError("Steam is not running: cannot host a lobby");
		}
	}
}
