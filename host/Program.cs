using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Wish;

namespace Host
{
	/// <summary>
	/// The start: what the engine does when the game's executable starts. It runs the runtime
	/// initialisers, creates the objects of the first scene, and runs the frames until the main
	/// menu (build index 1) has loaded and settled.
	/// </summary>
	public static class Program
	{
		/// <summary>The scenes of the build, by build index, and the ones the code loads by name.</summary>
		public static readonly string[] BuildScenes = { "Start", "MainMenu", "Player", "Intro", "TrainInterior", "Quarry", "Withergate", "Withergatecastletransition" };

		public static int Main(string[] args)
		{
			Boot();
			bool loaded = StandIn.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1, 120f);
			StandIn.RunFrames(30);
			Console.WriteLine("Items loaded: " + ItemDatabase.items.Count(item => item != null));
			Console.WriteLine("Clothing styles loaded: " + CharacterClothingStyles.ClothingStyles.Values.Sum(styles => styles.Count));
			Console.WriteLine(loaded ? "Main menu scene loaded: " + SceneManager.GetActiveScene().name : "The main menu did not load");
			return loaded ? 0 : 1;
		}

		/// <summary>The runtime initialisers, then the first scene's objects as the scene holds them.</summary>
		public static void Boot()
		{
			StandIn.SetBuildScenes(BuildScenes);
			StandIn.RunRuntimeInitializers(typeof(SharedManager).Assembly);
			new GameObject("SharedManager").AddComponent<SharedManager>();
			var canvas = new GameObject("Canvas");
			var loadingScreen = new GameObject("LoadingScreen");
			loadingScreen.transform.SetParent(canvas.transform);
			loadingScreen.SetActive(false);
			var fill = new GameObject("Fill").AddComponent<Image>();
			fill.transform.SetParent(loadingScreen.transform);
			var text = new GameObject("Text").AddComponent<TextMeshProUGUI>();
			text.transform.SetParent(loadingScreen.transform);
			var loader = new GameObject("LoadMainMenu");
			var loadMainMenu = loader.AddComponent<LoadMainMenu>();
			loadMainMenu.loadingScreen = loadingScreen;
			loadMainMenu.fill = fill;
			loadMainMenu.text = text;
		}
	}
}
