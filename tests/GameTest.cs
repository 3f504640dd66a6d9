using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Wish.Tests
{
	/// <summary>
	/// Base of the tests: the game booted once per run as the host boots it (the shared data it
	/// loads lives for the whole session), then, for each test, a fresh engine with no objects and
	/// an empty save folder. Each test creates the objects its job needs, as a scene would.
	/// </summary>
	public abstract class GameTest : IDisposable
	{
		static bool booted;
		protected readonly List<string> Log = new List<string>();
		protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "wish-tests", Guid.NewGuid().ToString("N"));

		protected GameTest()
		{
			Directory.CreateDirectory(DataPath);
			Environment.SetEnvironmentVariable("WISH_PERSISTENT_DATA_PATH", DataPath);
			StandIn.LogWritten += Log.Add;
			if (!booted)
			{
				Host.Program.Boot();
				Assert.True(StandIn.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1, 120f), "the main menu did not load");
				booted = true;
			}
			StandIn.Reset();
			ClearStaticHandlers();
			Log.Clear();
		}

		/// <summary>
		/// The game's static events outlive the objects that subscribed to them, as they outlive a
		/// scene: each test starts, like a fresh start of the game, with no handler registered.
		/// </summary>
		static void ClearStaticHandlers()
		{
			foreach (Type type in typeof(Player).Assembly.GetTypes())
			{
				if (type.ContainsGenericParameters) continue;
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !field.IsLiteral && !field.IsInitOnly)
						field.SetValue(null, null);
			}
		}

		/// <summary>The exceptions the frame loop caught and logged, as the engine's console shows them.</summary>
		protected IEnumerable<string> Exceptions => Log.Where(line => line.StartsWith("Exception"));

		protected void AssertNoExceptions() => Assert.Empty(Exceptions);

		public virtual void Dispose()
		{
			StandIn.Reset();
			StandIn.LogWritten -= Log.Add;
			try { Directory.Delete(DataPath, true); } catch (IOException) { }
		}
	}
}
