namespace Wish
{
	/// <summary>
	/// Inside namespace Wish, a bare PlayerPrefs resolves to this empty class, not UnityEngine's.
	/// </summary>
	public static class PlayerPrefs
	{
	}
}
