// Stand-in for Steamworks.NET: SteamManager; Steam is never initialised here.
public partial class SteamManager : MonoBehaviour
{
	public static bool Initialized => false;
}
