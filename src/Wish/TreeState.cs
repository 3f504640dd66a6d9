namespace Wish
{
	/// <summary>
	/// No members, so only the default value 0 exists.
	/// </summary>
	public enum TreeState
	{
	}
}
