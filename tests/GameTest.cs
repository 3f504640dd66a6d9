using System;
using System.Collections;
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
			RestoreBootState();
			// The same random rolls on every run, so a job that rolls dice gives the same result each time.
			UnityEngine.Random.InitState(1);
			Log.Clear();
		}

		static readonly Dictionary<FieldInfo, object> bootState = new Dictionary<FieldInfo, object>();

		/// <summary>
		/// The game's static state (events, singletons, flags, caches) outlives the objects of a
		/// test as it outlives a scene: each test starts as the game does after the boot, with the
		/// static values the boot left and no event handler registered.
		/// </summary>
		static void RestoreBootState()
		{
			bool first = bootState.Count == 0;
			foreach (Type type in typeof(Player).Assembly.GetTypes())
			{
				if (type.ContainsGenericParameters) continue;
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsLiteral) continue;
					if (typeof(Delegate).IsAssignableFrom(field.FieldType))
					{
						if (!field.IsInitOnly) field.SetValue(null, null);
						continue;
					}
					object value = field.GetValue(null);
					if (first) bootState[field] = Copy(value);
					else if (value is IList list && bootState[field] is IList saved && value.GetType().IsGenericType) { list.Clear(); foreach (object item in saved) list.Add(item); }
					else if (value is IDictionary map && bootState[field] is IDictionary savedMap) { map.Clear(); foreach (DictionaryEntry entry in savedMap) map.Add(entry.Key, entry.Value); }
					else if (!field.IsInitOnly) field.SetValue(null, Copy(bootState[field]));
				}
			}
		}

		static object Copy(object value)
		{
			if (value is IList list && value.GetType().IsGenericType) { var copy = (IList)Activator.CreateInstance(value.GetType()); foreach (object item in list) copy.Add(item); return copy; }
			if (value is IDictionary map && value.GetType().IsGenericType) { var copy = (IDictionary)Activator.CreateInstance(value.GetType()); foreach (DictionaryEntry entry in map) copy.Add(entry.Key, entry.Value); return copy; }
			return value;
		}

		/// <summary>The exceptions the frame loop and the tweens caught and logged, as the engine's console shows them.</summary>
		protected IEnumerable<string> Exceptions => Log.Where(line => line.StartsWith("Exception") || line.StartsWith("Error: DOTween: a tween was killed by an error"));

		protected void AssertNoExceptions() => Assert.Empty(Exceptions);

		public virtual void Dispose()
		{
			StandIn.Reset();
			StandIn.LogWritten -= Log.Add;
			try { Directory.Delete(DataPath, true); } catch (IOException) { }
		}
	}
}
