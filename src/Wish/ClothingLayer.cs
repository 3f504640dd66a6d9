/*
 * Nineteen clothing layers, Tail at 0 through Overlay at 18.
 */
namespace Wish
{
	public enum ClothingLayer
	{
		Tail,
		Legs,
		Body,
		Back,
		Hat,
		Face,
		Hair,
		Eyes,
		Chest,
		FrontGloves,
		Pants,
		Head,
		Mouth,
		Ears,
		FrontArms,
		BackArms,
		BackGloves,
		FrontSleeves,
		Overlay,
	}
}
