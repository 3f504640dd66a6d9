// Stand-in for the Unity engine: SceneManager (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public static partial class SceneManager
	{
		public static int sceneCount { get; set; }
		public static event UnityAction<Scene> sceneUnloaded;
		public static Scene GetSceneAt(int index) { throw new System.NotImplementedException(); }
		public static Scene GetSceneByBuildIndex(int buildIndex) { throw new System.NotImplementedException(); }
		public static Scene GetActiveScene() { throw new System.NotImplementedException(); }
		public static bool SetActiveScene(Scene scene) { throw new System.NotImplementedException(); }
		public static void LoadScene(int sceneBuildIndex) { throw new System.NotImplementedException(); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { throw new System.NotImplementedException(); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { throw new System.NotImplementedException(); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { throw new System.NotImplementedException(); }
		public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { throw new System.NotImplementedException(); }
		public static AsyncOperation UnloadSceneAsync(string sceneName) { throw new System.NotImplementedException(); }
		public static AsyncOperation UnloadSceneAsync(Scene scene) { throw new System.NotImplementedException(); }
	}
}
