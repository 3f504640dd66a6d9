namespace Wish
{
	/// <summary>
	/// Declares no named values; variables hold zero by default.
	/// </summary>
	public enum PortalType
	{
	}
}
