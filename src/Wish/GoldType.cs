/*
 * Enumerates three values, Gold, Tickets and Orbs, numbered zero to two.
 */
namespace Wish
{
	public enum GoldType
	{
		Gold,
		Tickets,
		Orbs,
	}
}
