// Stand-in for Steamworks.NET: SteamUserStats; with no Steam client the request fails.
namespace Steamworks
{
	public static partial class SteamUserStats
	{
		public static bool RequestCurrentStats() => false;
	}
}
