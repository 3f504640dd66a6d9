// Stand-in for Steamworks.NET: SteamApps; no add-on is installed unless a test says so.
using System.Collections.Generic;

namespace Steamworks
{
	public static partial class SteamApps
	{
		static readonly HashSet<AppId_t> installedDlc = new HashSet<AppId_t>();

		public static bool BIsDlcInstalled(AppId_t appID) => installedDlc.Contains(appID);

		/// <summary>Test hook: marks an add-on as installed or not.</summary>
		public static void SetDlcInstalledForTest(AppId_t appID, bool installed)
		{
			if (installed) installedDlc.Add(appID);
			else installedDlc.Remove(appID);
		}
	}
}
