/*
 * Seven damage types, Pickaxe at 0 through UseMana at 6.
 */
namespace Wish
{
	public enum DamageType
	{
		Pickaxe,
		Player,
		Enemy,
		Projectile,
		PlayerBleed,
		Heal,
		UseMana,
	}
}
