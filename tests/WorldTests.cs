using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Wish.Tests
{
	/// <summary>
	/// A farm scene as the game holds it: the shared scene plus one area scene, a loaded save and
	/// the owner's player. Components get their serialized fields as the scene would set them.
	/// </summary>
	public abstract class WorldTest : GameTest
	{
		protected GameSave Save;
		protected Player Player;

		protected void NoExceptions() => Assert.False(System.Linq.Enumerable.Any(Exceptions), string.Join("\n", Exceptions));

		protected static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
		{
			bool active = go.activeSelf;
			go.SetActive(false);
			T component = go.AddComponent<T>();
			Set(component, fields);
			go.SetActive(active);
			return component;
		}

		protected static void Set(object target, params (string field, object value)[] fields)
		{
			foreach (var (name, value) in fields)
			{
				FieldInfo field = null;
				for (Type t = target.GetType(); field == null && t != null; t = t.BaseType)
					field = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				field.SetValue(target, value);
			}
		}

		protected static GameObject Make(string name, Transform parent = null)
		{
			var go = new GameObject(name);
			if (parent) go.transform.SetParent(parent);
			return go;
		}

		/// <summary>Scene 0 (shared) and "Farm" (build index 1) loaded, a new character "Ann" current.</summary>
		protected void LoadFarm()
		{
			StandIn.SetBuildScenes("Shared", "Farm");
			SceneManager.LoadScene(0);
			StandIn.Step();
			SceneManager.LoadSceneAsync("Farm", LoadSceneMode.Additive);
			StandIn.RunUntil(() => SceneManager.sceneCount == 2);
			Make("Audio").AddComponent<AudioManager>();
			Make("Prefabs").AddComponent<Prefabs>();
			Save = Make("GameSave").AddComponent<GameSave>();
			var ann = new CharacterData { characterName = "Ann" };
			foreach (ProfessionType profession in Enum.GetValues(typeof(ProfessionType)))
				ann.Professions[profession] = new Profession { experience = 0 };
			Save.AddNewCharacter(ann);
			Save.LoadedGame = true;
		}

		/// <summary>The owner's player: a body with a trigger collider, graphics and a quest list.</summary>
		protected Player MakePlayer(Vector2 at)
		{
			GameObject go = Make("Player");
			go.SetActive(false);
			go.tag = "Player";
			go.transform.position = at;
			go.AddComponent<Rigidbody2D>();
			go.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
			Make("Graphics", go.transform);
			Add<QuestList>(Make("Quests", go.transform), ("questStart", Make("QuestStart", go.transform).AddComponent<CanvasGroup>()),
				("questListPanel", Make("QuestListPanel", go.transform).transform), ("questTrackingPanel", Make("QuestTracking", go.transform).transform));
			Player = go.AddComponent<Player>();
			go.SetActive(true);
			Player.InitializeAsOwner(false);
			return Player;
		}
	}
}
