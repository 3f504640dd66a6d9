// Stand-in for the Unity engine: the one entry point through which the host and the tests drive it
// (run the runtime initialisers, list the build's scenes, step frames, set input, start afresh).
using System;
using System.Reflection;

namespace UnityEngine
{
	public static partial class StandIn
	{
		/// <summary>Calls every [RuntimeInitializeOnLoadMethod] method of the given assemblies, as the engine does at start.</summary>
		public static void RunRuntimeInitializers(params Assembly[] assemblies) { throw new NotImplementedException(); }
		/// <summary>The scenes of the build, in build-index order; a scene loaded by name or index starts empty.</summary>
		public static void SetBuildScenes(params string[] sceneNames) { throw new NotImplementedException(); }
		/// <summary>Runs one frame: FixedUpdate, physics triggers, Update, coroutines, tweens, LateUpdate, end-of-frame destroys.</summary>
		public static void Step(float deltaTime = 1f / 60f) { throw new NotImplementedException(); }
		public static void RunFrames(int count, float deltaTime = 1f / 60f) { throw new NotImplementedException(); }
		/// <summary>Steps frames until the condition holds; false if it did not within maxSeconds of game time.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds = 30f, float deltaTime = 1f / 60f) { throw new NotImplementedException(); }
		public static void SetKey(KeyCode key, bool down) { throw new NotImplementedException(); }
		public static void SetMouseButton(int button, bool down) { throw new NotImplementedException(); }
		public static void SetAxis(string axis, float value) { throw new NotImplementedException(); }
		public static void SetMousePosition(Vector3 position) { throw new NotImplementedException(); }
		/// <summary>Destroys every object, unloads the scenes, and sets time and input back, so a test starts afresh.</summary>
		public static void Reset() { throw new NotImplementedException(); }
		/// <summary>Every Debug message, as the console shows it.</summary>
		public static event Action<string> LogWritten;
		/// <summary>Raised each frame after the Update messages (DOTween advances its tweens here).</summary>
		internal static event Action FrameUpdate;
		/// <summary>Raised each physics step after the FixedUpdate messages (Physics2D sends trigger messages here).</summary>
		internal static event Action FixedStep;
	}
}
