// Stand-in for the Unity engine: SceneManager, over the scenes given by StandIn.SetBuildScenes (each starts empty).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public static partial class SceneManager
	{
		public static int sceneCount { get { return StandIn.loadedScenes.Count; } }
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;
		public static event UnityAction<Scene, Scene> activeSceneChanged;

		internal static void RaiseLoaded(Scene scene, LoadSceneMode mode) { sceneLoaded?.Invoke(scene, mode); }
		internal static void RaiseUnloaded(Scene scene) { sceneUnloaded?.Invoke(scene); }
		internal static void RaiseActiveChanged(Scene previous, Scene current) { activeSceneChanged?.Invoke(previous, current); }

		public static Scene GetSceneAt(int index)
		{
			if (index < 0 || index >= StandIn.loadedScenes.Count) throw new ArgumentException("Invalid scene index " + index);
			return new Scene(StandIn.loadedScenes[index]);
		}

		public static Scene GetSceneByBuildIndex(int buildIndex)
		{
			foreach (StandIn.SceneData s in StandIn.loadedScenes)
				if (s.buildIndex == buildIndex) return new Scene(s);
			string name = StandIn.BuildSceneName(buildIndex);
			return name == null ? default : new Scene(new StandIn.SceneData(name, buildIndex) { loaded = false });
		}

		public static Scene GetSceneByName(string name)
		{
			foreach (StandIn.SceneData s in StandIn.loadedScenes)
				if (s.name == name) return new Scene(s);
			return default;
		}

		public static Scene GetActiveScene() { return new Scene(StandIn.ActiveScene); }
		public static bool SetActiveScene(Scene scene) { return StandIn.SetActive(scene.data); }

		public static void LoadScene(int sceneBuildIndex) { Load(sceneBuildIndex, LoadSceneMode.Single, 1); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Load(sceneBuildIndex, LoadSceneMode.Single, 2); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Load(StandIn.BuildIndexOf(sceneName), mode, 2, sceneName); }

		static AsyncOperation Load(int buildIndex, LoadSceneMode mode, int frames, string requested = null)
		{
			if (StandIn.BuildSceneName(buildIndex) == null)
			{
				Debug.LogError("Scene '" + (requested ?? buildIndex.ToString()) + "' couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			return new AsyncOperation().Begin(frames, () => StandIn.LoadSceneNow(buildIndex, mode));
		}

		public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { return Unload(GetSceneByBuildIndex(sceneBuildIndex)); }
		public static AsyncOperation UnloadSceneAsync(string sceneName) { return Unload(GetSceneByName(sceneName)); }
		public static AsyncOperation UnloadSceneAsync(Scene scene) { return Unload(scene); }

		static AsyncOperation Unload(Scene scene)
		{
			StandIn.SceneData data = scene.data;
			return new AsyncOperation().Begin(2, () => StandIn.UnloadSceneNow(data));
		}
	}
}
