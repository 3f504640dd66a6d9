// Stand-in for Steamworks.NET: SteamAPI; no Steam client runs here, so it never starts.
namespace Steamworks
{
	public static partial class SteamAPI
	{
		public static bool Init() => false;
	}
}
