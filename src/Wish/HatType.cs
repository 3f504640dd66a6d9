/*
 * Enumerates four values, Default first at zero, then Hat, Helmet, Horns.
 */
namespace Wish
{
	public enum HatType
	{
		Default,
		Hat,
		Helmet,
		Horns,
	}
}
