/*
 * Twelve clothing colors, Black at 0 through Yellow at 11.
 */
namespace Wish
{
	public enum ClothingColor
	{
		Black,
		Blue,
		Brown,
		Darkpink,
		Gray,
		Green,
		Lightpink,
		Orange,
		Purple,
		Red,
		White,
		Yellow,
	}
}
