namespace Wish
{
	public enum WeaponType
	{
		Melee,
	}
}
