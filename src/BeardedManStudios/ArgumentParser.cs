using System.Collections.Generic;

/// <summary>
/// This manages the incoming arguments for use in your project
/// </summary>
namespace BeardedManStudios {
	public static class ArgumentParser {
		/// <summary>
		/// Parse the incoming args
		/// </summary>
		/// <param name="args">The arguments that we have received</param>
		/// <returns>The parsed arguments</returns>
		/// <example>
		/// var a = ArgumentParser.Parse(args);
		/// </example>
		public static Dictionary<string, string> Parse(string[] args) {
			var parsed = new Dictionary<string, string>();
			var emptyKey = 0;

			for (int i = 0; i < args.Length; ++i) {
				// This should be a key
				if (args[i].StartsWith("--"))
					parsed.Add(args[i], args[i]);
				else if (args[i].StartsWith("-")) {
					if (i + 1 < args.Length)
						parsed.Add(args[i++], args[i]);
					else
						parsed.Add(args[i], args[i]);
				}
				else
					parsed.Add((emptyKey++).ToString(), args[i]);
			}

			return parsed;
		}
	}
}
