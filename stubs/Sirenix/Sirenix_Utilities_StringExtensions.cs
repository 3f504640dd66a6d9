// Stand-in for Odin Inspector (Sirenix): StringExtensions, the string helpers the game calls.
namespace Sirenix.Utilities
{
	public static partial class StringExtensions
	{
		public static bool IsNullOrWhitespace(this string str) => string.IsNullOrWhiteSpace(str);
	}
}
