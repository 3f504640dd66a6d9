// Stand-in for the Unity engine: the frame loop's inner parts (objects, messages, coroutines, Invoke, destroys, scenes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static partial class StandIn
	{
		internal sealed class SceneData
		{
			internal readonly string name;
			internal readonly int buildIndex;
			internal bool loaded = true;
			internal SceneData(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
		}

		internal static SceneData DontDestroyScene { get; private set; } = new SceneData("DontDestroyOnLoad", -1);
		internal static readonly List<SceneData> loadedScenes = new List<SceneData>();
		static SceneData activeScene;
		static readonly List<string> buildScenes = new List<string>();

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static bool behavioursSorted = true;
		static long nextSequence;
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour owner, string method, float due, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
		static readonly List<(Object target, float due)> pendingDestroys = new List<(Object, float)>();
		static readonly List<AsyncOperation> operations = new List<AsyncOperation>();

		// Objects and messages

		internal static void RegisterObject(GameObject go)
		{
			objects.Add(go);
			go.sceneData = ActiveScene;
		}

		internal static GameObject[] LiveObjects()
		{
			objects.RemoveAll(o => o.destroyed);
			return objects.ToArray();
		}

		internal static void RegisterBehaviour(MonoBehaviour mb)
		{
			mb.sequence = ++nextSequence;
			var order = mb.GetType().GetCustomAttribute<DefaultExecutionOrder>(true);
			mb.executionOrder = order == null ? 0 : order.order;
			behaviours.Add(mb);
			behavioursSorted = false;
		}

		static MonoBehaviour[] OrderedBehaviours()
		{
			behaviours.RemoveAll(b => b.destroyed);
			if (!behavioursSorted)
			{
				behaviours.Sort((a, b) => a.executionOrder != b.executionOrder ? a.executionOrder.CompareTo(b.executionOrder) : a.sequence.CompareTo(b.sequence));
				behavioursSorted = true;
			}
			return behaviours.ToArray();
		}

		/// <summary>The parameterless instance method of that name, private or inherited included.</summary>
		internal static MethodInfo FindMessage(Type type, string name)
		{
			if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			messages[(type, name)] = found;
			return found;
		}

		internal static void Send(MonoBehaviour mb, string name)
		{
			MethodInfo method = FindMessage(mb.GetType(), name);
			if (method == null) return;
			try
			{
				if (method.Invoke(mb, null) is IEnumerator routine && mb) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		static void Broadcast(string name)
		{
			foreach (MonoBehaviour mb in OrderedBehaviours())
				if (mb.started && mb.enabledFlag && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, name);
		}

		static void RunStarts()
		{
			for (bool any = true; any;)
			{
				any = false;
				foreach (MonoBehaviour mb in OrderedBehaviours())
				{
					if (mb.started || !mb.awoken || !mb.enabledFlag || mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
					mb.started = any = true;
					Send(mb, "Start");
				}
			}
		}

		internal static void SendQuit()
		{
			foreach (MonoBehaviour mb in OrderedBehaviours())
				if (mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnApplicationQuit");
		}

		// Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(owner, routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.done = true; break; }
				if (c.done) break;
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.wait = yielded;
				c.waitFrame = Time.frameCount;
				if (yielded is WaitForSeconds seconds) c.resumeAt = Time.time + seconds.seconds;
				return;
			}
			coroutines.Remove(c);
		}

		static void ResumeCoroutines(bool fixedStep)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (!c.owner) { StopCoroutine(c); continue; }
				if (IsReady(c, fixedStep)) Advance(c);
			}
		}

		static bool IsReady(Coroutine c, bool fixedStep)
		{
			if (c.wait is WaitForFixedUpdate) return fixedStep;
			if (fixedStep) return false;
			if (c.wait is Coroutine other) return other.done;
			if (c.wait is AsyncOperation operation) return operation.isDone;
			if (Time.frameCount <= c.waitFrame) return false;
			return !(c.wait is WaitForSeconds) || Time.time >= c.resumeAt;
		}

		internal static void StopCoroutine(Coroutine c)
		{
			if (c == null) return;
			c.done = true;
			coroutines.Remove(c);
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == (object)owner) StopCoroutine(c);
		}

		// Invoke

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add((owner, method, Time.time + time, repeat));
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Exists(i => i.owner == (object)owner && i.method == method);
		}

		static void RunInvokes()
		{
			foreach (var entry in invokes.ToArray())
			{
				if (Time.time < entry.due) continue;
				int index = invokes.IndexOf(entry);
				if (index < 0) continue;
				if (entry.repeat > 0f) invokes[index] = (entry.owner, entry.method, entry.due + entry.repeat, entry.repeat);
				else invokes.RemoveAt(index);
				if (entry.owner) Send(entry.owner, entry.method);
			}
		}

		// Destroys and operations

		internal static void QueueDestroy(Object target, float delay) { pendingDestroys.Add((target, Time.time + delay)); }

		static void ProcessDestroys()
		{
			foreach (var entry in pendingDestroys.ToArray())
			{
				if (Time.time < entry.due) continue;
				pendingDestroys.Remove(entry);
				if (entry.target) entry.target.DestroyNow();
			}
		}

		internal static void AddOperation(AsyncOperation operation) { operations.Add(operation); }

		static void ProcessOperations()
		{
			foreach (AsyncOperation operation in operations.ToArray())
				if (operation.Tick()) operations.Remove(operation);
		}

		// Scenes

		internal static SceneData ActiveScene
		{
			get
			{
				if (activeScene == null)
				{
					activeScene = buildScenes.Count > 0 ? new SceneData(buildScenes[0], 0) : new SceneData("Untitled", -1);
					loadedScenes.Add(activeScene);
				}
				return activeScene;
			}
		}

		internal static int BuildIndexOf(string sceneName)
		{
			for (int i = 0; i < buildScenes.Count; i++)
				if (buildScenes[i] == sceneName || Path.GetFileNameWithoutExtension(buildScenes[i]) == sceneName) return i;
			return -1;
		}

		internal static string BuildSceneName(int index)
		{
			return index >= 0 && index < buildScenes.Count ? Path.GetFileNameWithoutExtension(buildScenes[index]) : null;
		}

		internal static bool SetActive(SceneData scene)
		{
			if (scene == null || !scene.loaded || scene == activeScene) return scene != null && scene.loaded;
			SceneData previous = activeScene;
			activeScene = scene;
			SceneManager.RaiseActiveChanged(new Scene(previous), new Scene(scene));
			return true;
		}

		internal static void LoadSceneNow(int buildIndex, LoadSceneMode mode)
		{
			SceneData previous = activeScene;
			if (mode == LoadSceneMode.Single)
			{
				foreach (SceneData loaded in loadedScenes.ToArray()) UnloadSceneNow(loaded);
				Time.LevelLoaded();
			}
			// The new scene is made with no objects in it, unlike Unity, which creates the scene's
			// saved contents when it loads.
			var scene = new SceneData(BuildSceneName(buildIndex), buildIndex);
			loadedScenes.Add(scene);
			if (mode == LoadSceneMode.Single) activeScene = scene;
			SceneManager.RaiseLoaded(new Scene(scene), mode);
			if (mode == LoadSceneMode.Single) SceneManager.RaiseActiveChanged(new Scene(previous), new Scene(scene));
		}

		internal static void UnloadSceneNow(SceneData scene)
		{
			if (scene == null || !scene.loaded) return;
			foreach (GameObject go in RootsOf(scene)) go.DestroyNow();
			scene.loaded = false;
			loadedScenes.Remove(scene);
			if (activeScene == scene) activeScene = loadedScenes.Count > 0 ? loadedScenes[0] : null;
			SceneManager.RaiseUnloaded(new Scene(scene));
		}

		internal static GameObject[] RootsOf(SceneData scene)
		{
			var roots = new List<GameObject>();
			foreach (GameObject go in LiveObjects())
				if (go.transform.parent == null && go.sceneData == scene) roots.Add(go);
			return roots.ToArray();
		}
	}
}
