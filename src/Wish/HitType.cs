/*
 * Enumerates three values, Pickaxe, Scythe and Projectile, numbered from zero.
 */
namespace Wish
{
	public enum HitType
	{
		Pickaxe,
		Scythe,
		Projectile,
	}
}
