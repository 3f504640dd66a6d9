namespace Wish
{
	public enum WeaponHold
	{
		NoGrip,
	}
}
