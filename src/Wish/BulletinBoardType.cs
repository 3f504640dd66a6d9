/*
 * Four bulletin board types, SunHaven at 0 through Barracks at 3.
 */
namespace Wish
{
	public enum BulletinBoardType
	{
		SunHaven,
		Nelvari,
		Withergate,
		Barracks,
	}
}
