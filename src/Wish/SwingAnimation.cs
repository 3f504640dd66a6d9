namespace Wish
{
	public enum SwingAnimation
	{
		/// <summary>
		/// Values follow declaration order, so inserting one renumbers those after it.
		/// </summary>
		SpellCharge,
		SpellCast,
		None,
		UseItem,
		VerticalSlash,
		Pull,
		SpearStab,
		CowDeath,
		Push,
		ItemHold,
	}
}
