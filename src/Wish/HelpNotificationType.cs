/*
 * Holds integer constants for help notifications; Tutorial is zero.
 */
namespace Wish
{
	public static class HelpNotificationType
	{
		public const int Tutorial = 0;
	}
}
