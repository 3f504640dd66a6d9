/*
 * Checks that ArgumentParser.Parse gives a flag the next argument as its value unless that is a
 * flag or missing, and keys loose arguments from "0".
 */
using BeardedManStudios;
using Xunit;

namespace Wish.Tests
{
	// the command line the game is started with.
	public class ArgumentParserTests
	{
		[Fact]
		public void FlagsValuesAndLooseArgumentsAreKeyed()
		{
			var parsed = ArgumentParser.Parse(new[] { "--host", "-port", "15937", "save1", "-name" });
			Assert.Equal("--host", parsed["--host"]);
			Assert.Equal("15937", parsed["-port"]);
			Assert.Equal("save1", parsed["0"]);
			Assert.Equal("-name", parsed["-name"]);
			Assert.Equal(4, parsed.Count);
		}
	}
}
