// Stand-in for the Unity engine: the one entry point through which the host and the tests drive it
// (run the runtime initialisers, list the build's scenes, step frames, set input, start afresh).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static partial class StandIn
	{
		static bool started;

		/// <summary>Calls every [RuntimeInitializeOnLoadMethod] method of the given assemblies, as the engine does at start.</summary>
		public static void RunRuntimeInitializers(params Assembly[] assemblies)
		{
			var methods = new List<(MethodInfo method, RuntimeInitializeLoadType when)>();
			foreach (Assembly assembly in assemblies)
			{
				Type[] types;
				try { types = assembly.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
				foreach (Type type in types)
					foreach (MethodInfo m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						var attribute = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
						if (attribute != null) methods.Add((m, attribute.loadType));
					}
			}
			foreach (var entry in methods) if (entry.when == RuntimeInitializeLoadType.BeforeSceneLoad) entry.method.Invoke(null, null);
			foreach (var entry in methods) if (entry.when != RuntimeInitializeLoadType.BeforeSceneLoad) entry.method.Invoke(null, null);
		}

		/// <summary>The scenes of the build, in build-index order; a scene loaded by name or index starts empty.</summary>
		public static void SetBuildScenes(params string[] sceneNames)
		{
			buildScenes.Clear();
			buildScenes.AddRange(sceneNames);
		}

		/// <summary>Runs one frame: FixedUpdate, physics triggers, Update, coroutines, tweens, LateUpdate, end-of-frame destroys.</summary>
		public static void Step(float deltaTime = 1f / 60f)
		{
			if (!started)
			{
				started = true;
				RuntimeHelpers.RunClassConstructor(typeof(Physics2D).TypeHandle);
				Type tween = Type.GetType("DG.Tweening.DOTween, Stubs");
				if (tween != null) RuntimeHelpers.RunClassConstructor(tween.TypeHandle);
			}
			Time.BeginFrame(deltaTime);
			Input.BeginFrame();
			RunStarts();
			Time.RunFixedSteps(() =>
			{
				Broadcast("FixedUpdate");
				FixedStep?.Invoke();
				ResumeCoroutines(true);
			});
			SendMouseMessages();
			Broadcast("Update");
			FrameUpdate?.Invoke();
			ResumeCoroutines(false);
			RunInvokes();
			Broadcast("LateUpdate");
			ProcessOperations();
			ProcessDestroys();
		}

		static GameObject mouseOver;

		/// <summary>OnMouseEnter/Over/Exit to the object whose 2D collider is under the cursor (main camera, or world = screen without one).</summary>
		static void SendMouseMessages()
		{
			Camera camera = Camera.main;
			Vector3 point = camera != null ? camera.ScreenToWorldPoint(Input.mousePosition) : Input.mousePosition;
			RaycastHit2D[] hits = Physics2D.CircleCastAll(point, 0f, Vector2.zero);
			GameObject over = hits.Length > 0 ? hits[0].collider.gameObject : null;
			if (mouseOver != null && mouseOver != over)
				foreach (MonoBehaviour mb in mouseOver.GetComponents<MonoBehaviour>()) if (mb.isActiveAndEnabled) Send(mb, "OnMouseExit");
			if (over != null)
				foreach (MonoBehaviour mb in over.GetComponents<MonoBehaviour>())
				{
					if (!mb.isActiveAndEnabled) continue;
					if (over != mouseOver) Send(mb, "OnMouseEnter");
					Send(mb, "OnMouseOver");
				}
			mouseOver = over;
		}

		public static void RunFrames(int count, float deltaTime = 1f / 60f)
		{
			for (int i = 0; i < count; i++) Step(deltaTime);
		}

		/// <summary>Steps frames until the condition holds; false if it did not within maxSeconds of game time.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds = 30f, float deltaTime = 1f / 60f)
		{
			for (float elapsed = 0f; !condition(); elapsed += deltaTime)
			{
				if (elapsed >= maxSeconds) return false;
				Step(deltaTime);
			}
			return true;
		}

		public static void SetKey(KeyCode key, bool down) { Input.Set(key, down); }
		public static void SetMouseButton(int button, bool down) { Input.Set(Input.MouseKey(button), down); }
		public static void SetAxis(string axis, float value) { Input.SetAxis(axis, value); }
		public static void SetMousePosition(Vector3 position) { Input.mousePosition = position; }

		/// <summary>True once the game has called Application.Quit.</summary>
		public static bool QuitRequested { get; internal set; }

		/// <summary>Destroys every object, unloads the scenes, and sets time and input back, so a test starts afresh.</summary>
		public static void Reset()
		{
			foreach (GameObject go in LiveObjects())
				if (go.transform.parent == null) go.DestroyNow();
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingDestroys.Clear();
			operations.Clear();
			loadedScenes.Clear();
			activeScene = null;
			DontDestroyScene = new SceneData("DontDestroyOnLoad", -1);
			Time.Reset();
			Input.Reset();
			QuitRequested = false;
			DG.Tweening.DOTween.Clear();
		}

		/// <summary>Every Debug message, as the console shows it.</summary>
		public static event Action<string> LogWritten;
		/// <summary>Raised each frame after the Update messages (DOTween advances its tweens here).</summary>
		internal static event Action FrameUpdate;
		/// <summary>Raised each physics step after the FixedUpdate messages (Physics2D sends trigger messages here).</summary>
		internal static event Action FixedStep;

		internal static void Write(string line)
		{
			Console.WriteLine(line);
			LogWritten?.Invoke(line);
		}
	}
}
