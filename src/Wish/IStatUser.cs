/*
 * Requires a way to read a float value for a given StatType.
 */
namespace Wish
{
	public interface IStatUser
	{
		float GetStat(StatType stat);
	}
}
