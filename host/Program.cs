using System;

namespace Host
{
	// The start: what the engine does when the game's executable starts (completed with the start issue).
	public static class Program
	{
		public static int Main(string[] args)
		{
			Console.WriteLine("Wish host: game assembly " + typeof(Wish.SharedManager).Assembly.GetName().Name);
			return 0;
		}
	}
}
