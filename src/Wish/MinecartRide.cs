/*
 * Three values, Start, Finish and Constant, numbered 0 to 2.
 */
namespace Wish
{
	public enum MinecartRide
	{
		Start,
		Finish,
		Constant,
	}
}
