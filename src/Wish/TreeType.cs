namespace Wish
{
	public enum TreeType
	{
		/// <summary>
		/// None is 0, which is also the default of an unset field.
		/// </summary>
		None,
		NelvariTree,
		Oak,
	}
}
