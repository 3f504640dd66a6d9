namespace Wish
{
	public enum TreeType
	{
		NelvariTree,
		Oak,
	}
}
