/*
 * Declares no named values; variables hold zero by default.
 */
namespace Wish
{
	public enum PlaceableTileType
	{
	}
}
