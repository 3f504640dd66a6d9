/*
 * Two values: Native as the default zero and Steam as one.
 */
namespace Wish
{
	public enum MultiplayerPlatform
	{
		Native,
		Steam,
	}
}
