namespace Wish
{
	public enum Speed
	{
		/// <summary>
		/// Names are labels only. x10 has the value 2 and x1000 the value 4.
		/// </summary>
		x0,
		x1,
		x10,
		x100,
		x1000,
	}
}
