namespace Wish
{
	/// <summary>
	/// Values follow declaration order: PreWish 0, PostWish 1.
	/// </summary>
	public enum ShoppingCenterType
	{
		PreWish,
		PostWish,
	}
}
