/*
 * Tests screen and ambient systems: the notification stack, the HUD with its talk prompt and map
 * marker, day and night music, camera zones and bounds, sprite clips, decoration fading, and the
 * trailer hot keys with the villager, candles and king they drive. InterfaceTests starts from the
 * bare GameTest engine, HudTests and MusicTests from StoryTest, and AmbienceTests and TrailerTests
 * from WorldTest. Each test builds the objects it needs, often inactive until reflection has set
 * their private fields. The engine is then advanced frame by frame through StandIn, and the test
 * compares visible state such as texts, clips, volumes, camera positions, light settings and
 * health.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Wish.Tests
{
	public class InterfaceTests : GameTest
	{
		// notifications, hints and floating text
		[Fact]
		public void RepeatedNotificationAddsAmountsAndIsGoneAfterEightSeconds()
		{
			var prefabs = new GameObject("Prefabs");
			// The prefab sits under an inactive parent, so the template itself never shows.
			prefabs.SetActive(false);
			var prefab = new GameObject("Notification");
			prefab.transform.SetParent(prefabs.transform);
			prefab.AddComponent<CanvasGroup>();
			var notification = MultiplayerTests.Wire(prefab.AddComponent<Notification>());
			var stack = MultiplayerTests.Wire(new GameObject("NotificationStack").AddComponent<NotificationStack>());
			// The private prefab field is set by reflection so the stack clones this template.
			typeof(NotificationStack).GetField("notificationPrefab", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(stack, notification);

			NotificationStack.Instance.SendNotification("Wood", 10100, 2);
			StandIn.RunFrames(60);
			// Sending the same name and id again one second later adds to the shown entry: 2 + 2
			// gives "x4".
			NotificationStack.Instance.SendNotification("Wood", 10100, 2);
			var shown = stack.GetComponentsInChildren<Notification>();
			Assert.Single(shown);
			Assert.Contains(shown[0].GetComponentsInChildren<TextMeshProUGUI>(true), t => t.text == "x4");
			// At 60 frames a second, the entry is still shown 7 s after the second send and gone 2
			// s later.
			StandIn.RunFrames(7 * 60);
			Assert.Single(stack.GetComponentsInChildren<Notification>());
			StandIn.RunFrames(2 * 60);
			Assert.Empty(stack.GetComponentsInChildren<Notification>());
			AssertNoExceptions();
		}
	}

	/// <summary>The owner's HUD, prompt and map over the story's world rig.</summary>
	public class HudTests : StoryTest
	{
		// HUD, prompts and the mini-map
		[Fact]
		public void HudShowsHealthTheTalkPromptAndTheMapMarker()
		{
			// Town9 is added to the build scenes and loaded additively in place of Town.
			StandIn.SetBuildScenes(Host.Program.BuildScenes.Concat(new[] { "Town", "Town9" }).ToArray());
			SceneManager.UnloadSceneAsync("Town");
			SceneManager.LoadSceneAsync("Town9", LoadSceneMode.Additive);
			StandIn.RunFrames(5);
			var hud = Add<HealthBar>(null, "HUD");
			var prompt = Prefabs.Instance.interaction;
			// The prompt's first child gets a CanvasGroup and its interaction prefab gets a text,
			// which the prompt needs in order to show.
			prompt.transform.GetChild(0).gameObject.AddComponent<CanvasGroup>();
			Get<GameObject>(prompt, "interactionPrefab").AddComponent<TextMeshProUGUI>();
			// A 3x3 trigger on the player gives it reach to the villager one unit away.
			var reach = Add<PlayerInteractions>(Player.transform, "Interactions").gameObject.AddComponent<BoxCollider2D>();
			reach.isTrigger = true;
			reach.size = Vector2.one * 3;
			// The map is built inactive and is activated only after its dictionaries are set and
			// the player is placed.
			var map = Add<Map>(null, "Map", false);
			Set(map, "NPCImages", new Dictionary<string, Image>());
			Set(map, "npcQuestMakers", new List<Image>());
			Player.transform.position = new Vector3(400, 300);
			map.gameObject.SetActive(true);
			Npcs("Anne");
			UnityEngine.Object.Instantiate(PrefabRoot.Find("Anne").gameObject, new Vector3(401, 300), Quaternion.identity);
			// Healing by -54.1 leaves 45.9, which the HUD shows as "45/100".
			Player.Heal(-54.1f);
			StandIn.RunFrames(10);

			AssertNoExceptions();
			Assert.Equal("45/100", Get<TextMeshProUGUI>(hud, "healthBarTMP").text);
			// The prompt shown is the active WorldInteraction that is not the prefab.
			var shown = UnityEngine.Object.FindObjectsOfType<WorldInteraction>().Single(w => w != prompt && w.gameObject.activeInHierarchy);
			Assert.Equal(new[] { "Talk" }, Get<Transform>(shown, "interactionsParent").GetComponentsInChildren<TextMeshProUGUI>().Select(t => t.text));
			var marker = Get<Image>(map, "playerImage").transform.localPosition;
			// Both marker coordinates are compared to one decimal place.
			Assert.Equal(30.9f, marker.x, 1);
			Assert.Equal(-30.4f, marker.y, 1);
		}
	}

	/// <summary>The main music of the story's world rig, on the world's clock.</summary>
	public class MusicTests : StoryTest
	{
		// music and sound
		[Fact]
		public void DayTrackAtTwoNightMusicAtEightAndARecordMutesTheMusic()
		{
			var day = new AudioClip { name = "Day", length = 60 };
			var night = new AudioClip { name = "Night", length = 60 };
			var music = AudioManager.Instance.MainMusic;
			var source = music.MainMusicAudioSource;
			source.clip = day;
			Set(music, "nightTimeMusic", night);
			// The clock starts at 14:00, in daytime.
			Save.CurrentWorld.time = new System.DateTime(1, 2, 1, 14, 0, 0, System.DateTimeKind.Utc);
			Set(DayCycle.Instance, "_lightSettings", new[] { new LightSettings { hour = 6, globalLightIntensity = 1 } });
			DayCycle.Instance.Initialize();
			DayCycle.Instance.enabled = true;
			StandIn.RunFrames(3 * 60);
			Assert.True(source.isPlaying && source.enabled);
			Assert.Same(day, source.clip);

			// The clock is set to 19:59 and run to hour 20, then six more seconds let the change
			// to the night track take hold.
			Save.CurrentWorld.time = new System.DateTime(1, 2, 1, 19, 59, 0, System.DateTimeKind.Utc);
			StandIn.RunUntil(() => DayCycle.Instance.Time.Hour == 20, 120f);
			StandIn.RunFrames(6 * 60);
			Assert.Same(night, source.clip);
			Assert.True(source.isPlaying && source.volume > 0);

			// Playing a record mutes the main music and plays the record on another source.
			AudioManager.Instance.PlayRecord(new AudioClip { name = "Record", length = 90 });
			StandIn.Step();
			AssertNoExceptions();
			Assert.Equal(0, source.volume);
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.clip?.name == "Record" && s.isPlaying);
		}
	}

	/// <summary>Camera zones, animation clips and decorations around the owner player of the farm rig.</summary>
	public class AmbienceTests : WorldTest
	{
		/// <summary>
		/// The trigger box is size by size and centred at the given point. The graphics child
		/// exists before the component is added.
		/// </summary>
		static T Trigger<T>(string name, Vector3 at, float size) where T : Component
		{
			var go = new GameObject(name);
			go.transform.position = at;
			var area = go.AddComponent<BoxCollider2D>();
			area.isTrigger = true;
			area.size = Vector2.one * size;
			Make<SpriteRenderer>("Graphics", go.transform);
			return go.AddComponent<T>();
		}

		// camera and ambient visuals
		[Fact]
		public void ZoneZoomsClipPlaysItsLengthAndDecorationFadesWithPlayerBehind()
		{
			// The zone spans -2..2 around the origin and zooms to 10.
			Trigger<CameraZone>("Zone", new Vector3(0, 0), 4).cameraZoomLevel = 10;
			var tree = Trigger<Decoration>("Tree", new Vector3(20, 0), 4);
			tree.fadeWhenBehind = true;
			var handler = new GameObject("Chest");
			handler.SetActive(false);
			var mesh = handler.AddComponent<MeshGenerator>();
			var animation = handler.AddComponent<AnimationHandler>();
			Sprite idle = new Sprite(), open = new Sprite();
			// The open clip has four frames at 8 fps, so it lasts 4 / 8 = 0.5 s.
			Set(animation, "_animationClips", new System.Collections.Generic.Dictionary<string, AnimationClip> { ["idle"] = Clip(1, idle), ["open"] = Clip(8, open, new Sprite(), new Sprite(), new Sprite()) });
			handler.SetActive(true);

			Player.transform.position = Vector3.zero;
			StandIn.RunFrames(5);
			Assert.True(Player.OverrideCameraZoomLevel);
			Assert.Equal(10, Player.CameraZoomLevel);
			// At (20, 1.5) the player is out of the zone, so the zoom returns to 7.5, and the
			// player stands behind the tree.
			Player.transform.position = new Vector3(20, 1.5f);
			StandIn.RunFrames(5);
			Assert.Equal(7.5f, Player.CameraZoomLevel);
			StandIn.RunFrames(30);
			// The alpha is checked to two decimal places.
			Assert.Equal(0.4f, tree.Renderer.material.GetColor("_Color").a, 2);

			animation.SetAnimation("idle");
			animation.PushAnimation("open");
			Assert.Equal(0.5f, animation.Duration("open"));
			// 29 frames are just under 0.5 s at 60 frames a second, so the open clip is still
			// playing; two more frames return to idle.
			StandIn.RunFrames(29);
			Assert.NotSame(idle, mesh.sprite);
			StandIn.RunFrames(2);
			Assert.Same(idle, mesh.sprite);
			AssertNoExceptions();
		}

		// the camera keeps inside the area the player last entered, shakes, and in an area lower than its view keeps to the band below the centre
		[Fact]
		public void CameraKeepsInsideItsBoundsShakesAndMovesWithThePlayerInAShortArea()
		{
			// The bounds span -50..50, so with the player at x = 49 the camera stops at the right
			// edge minus half the view width, 7.5 × aspect.
			Trigger<CameraBounds>("Field", Vector3.zero, 100);
			var camera = Player.Camera.transform;
			Player.transform.position = new Vector3(49, 0);
			StandIn.RunFrames(5);
			Assert.Equal(50 - 7.5f * Player.Camera.aspect, camera.position.x, 2);
			Assert.Equal(0, camera.position.y, 2);
			Player.CameraController.ShakeCamera();
			StandIn.RunFrames(10);
			Assert.NotEqual(0, camera.position.y);
			// Forty frames after the shake, the camera is back at y = 0.
			StandIn.RunFrames(30);
			Assert.Equal(0, camera.position.y, 2);

			// The Ledge spans y 198..202, which is lower than the view. Moving to y = 140 keeps it
			// as the last area entered.
			Trigger<CameraBounds>("Ledge", new Vector3(0, 200), 4);
			Player.transform.position = new Vector3(0, 200);
			StandIn.RunFrames(5);
			float high = camera.position.y;
			Player.transform.position = new Vector3(0, 140);
			StandIn.RunFrames(5);
			Assert.Equal(200 - 11.667f - 36f, high, 2);
			Assert.Equal(200 - 18f - 36f, camera.position.y, 2);
			AssertNoExceptions();
		}

		static AnimationClip Clip(float fps, params Sprite[] frames)
		{
			var clip = ScriptableObject.CreateInstance<AnimationClip>();
			Set(clip, "_frameRate", fps);
			Set(clip, "_frames", frames.ToList());
			return clip;
		}
	}

	/// <summary>The trailer scenes' hot keys and the legacy villager they drive, on the farm rig.</summary>
	public class TrailerTests : WorldTest
	{
		public TrailerTests()
		{
			// The scene settings and a disabled DayCycle with its time text and light are built
			// for the timelines to use.
			Make<SceneSettingsManager>("SceneSettings");
			var day = new GameObject("DayCycle");
			day.SetActive(false);
			var cycle = day.AddComponent<DayCycle>();
			Set(cycle, "_timeTMP", Make<TextMeshProUGUI>("Time", day.transform));
			Set(cycle, "_globalLight", Make<Light>("GlobalLight"));
			cycle.enabled = false;
			day.SetActive(true);
			Make<Transform>("Shadow", Player.transform);
		}

		static void Press(KeyCode key)
		{
			StandIn.SetKey(key, true);
			StandIn.Step();
			StandIn.SetKey(key, false);
		}

		/// <summary>
		/// There are twelve clips: Glow, the two hurt clips and Death, plus Walk and Idle in four
		/// directions. Each has one frame named after its clip, so the sprite's name shows which
		/// clip is playing.
		/// </summary>
		static NPC Villager(Vector3 at)
		{
			var go = new GameObject("Lucia");
			go.SetActive(false);
			go.transform.position = at;
			go.AddComponent<Rigidbody2D>();
			Make<SpriteRenderer>("Graphics", go.transform);
			Make<Light>("Light", go.transform).gameObject.SetActive(false);
			go.AddComponent<MeshGenerator>();
			var clips = new Dictionary<string, AnimationClip>();
			foreach (string name in new[] { "Glow", "HurtWest", "HurtEast", "Death" }.Concat(new[] { "Walk", "Idle" }.SelectMany(m => new[] { "North", "South", "East", "West" }.Select(d => m + d))))
			{
				var clip = ScriptableObject.CreateInstance<AnimationClip>();
				Set(clip, "_frameRate", 8f);
				Set(clip, "_frames", new List<Sprite> { new Sprite { name = name } });
				clips[name] = clip;
			}
			Set(go.AddComponent<AnimationHandler>(), "_animationClips", clips);
			Set(go.AddComponent<NPC>(), "_drops", new RandomArray());
			go.SetActive(true);
			return go.GetComponent<NPC>();
		}

		/// <summary>
		/// The candle gets an On light with a flicker and a separate Dim object.
		/// </summary>
		static Candle Candle(Vector3 at)
		{
			var go = new GameObject("Candle");
			go.SetActive(false);
			go.transform.position = at;
			go.AddComponent<Animator>();
			var candle = go.AddComponent<Candle>();
			var on = Make<Light>("On", go.transform);
			Set(candle, "_onLight", on.gameObject);
			Set(candle, "_dimLight", Make<Transform>("Dim", go.transform).gameObject);
			Set(candle, "_flicker", on.gameObject.AddComponent<LightFlicker>());
			go.SetActive(true);
			return candle;
		}

		// trailer timelines and the legacy villager
		[Fact]
		public void KeyKWalksTheVillagerToTheCandleAndLightsTheRoom()
		{
			var lucia = Villager(Vector3.zero);
			var first = Candle(new Vector3(14, 2));
			var others = new[] { Candle(new Vector3(12, 4)), Candle(new Vector3(16, 4)) };
			var timeline = Make<KickStarterTimeline>("Timeline");
			timeline.firstCandle = first;
			// The first candle leads the list, followed by the other two.
			timeline.allCandles = others.Prepend(first).ToList();
			timeline.startPos = Make<Transform>("Start");
			timeline.startPos.position = new Vector3(14, -4);

			Press(KeyCode.K);
			// Key K hides the player's graphics and turns every candle off.
			Assert.False(Player.transform.Find("Graphics").gameObject.activeSelf);
			Assert.All(timeline.allCandles, c => Assert.False(c.transform.Find("On").gameObject.activeSelf));
			Assert.True(StandIn.RunUntil(() => first.transform.Find("On").gameObject.activeSelf, 20f), "the villager did not reach the candle");
			// The villager ends within 1.1 units of (14, 1.5), half a unit below the first candle.
			Assert.True(Vector2.Distance(lucia.transform.position, new Vector2(14, 1.5f)) <= 1.1f);
			StandIn.RunFrames(4 * 60);
			AssertNoExceptions();
			Assert.Equal(Direction.South, lucia.facingDirection);
			Assert.Equal(9, lucia.GetComponentInChildren<Light>().range, 1);
			Assert.All(others, c => Assert.True(c.transform.Find("On").gameObject.activeSelf));
			Assert.Equal(0.65f, ((LightSettings[])Field(DayCycle.Instance, "_overrideLightSettings"))[0].globalLightIntensity);
			// Key L shows the player's graphics again.
			Press(KeyCode.L);
			Assert.True(Player.transform.Find("Graphics").gameObject.activeSelf);
		}

		// the legacy villager takes hits from the player, not from enemies, chases its attacker and dies
		[Fact]
		public void VillagerTakesPlayerHitsChasesTheAttackerAndDies()
		{
			var exp = Particle();
			exp.gameObject.AddComponent<particleAttractorLinear>();
			Set(ParticleManager.Instance, "_expParticle", exp);
			var lucia = Villager(new Vector3(3, 0));
			StandIn.Step();
			// An enemy hit does no damage, so health stays at 100.
			Hit(lucia, 30, DamageType.Enemy);
			Assert.Equal(100, lucia.Health);
			Assert.True(Hit(lucia, 30, DamageType.Player).hit);
			Assert.Equal(70, lucia.Health);
			Assert.Contains(Object.FindObjectsOfType<TextMeshProUGUI>(), t => t.text == "30");
			// The hit comes from the player's position and pushes the villager along positive x.
			Assert.True(lucia.GetComponent<Rigidbody2D>().velocity.x > 0);
			Assert.Equal("HurtWest", lucia.GetComponent<MeshGenerator>().sprite.name);
			StandIn.RunFrames(90);
			Assert.True(lucia.transform.position.x < 3, "the villager did not chase the player");
			// Damage of 80 is more than the 70 health left, so the villager dies and is destroyed
			// within 30 frames.
			Hit(lucia, 80, DamageType.Player);
			StandIn.RunFrames(30);
			Assert.True(lucia == null);
			AssertNoExceptions();
		}

		// the throne room's comma and period play the king's third and fourth animations
		[Fact]
		public void CommaAndPeriodPlayTheKingsAnimations()
		{
			var king = new GameObject("King");
			king.SetActive(false);
			king.AddComponent<Rigidbody2D>();
			king.AddComponent<BoxCollider2D>();
			Make<SpriteRenderer>("Graphics", king.transform).gameObject.AddComponent<Animator>();
			var ai = king.AddComponent<AI>();
			var bow = ScriptableObject.CreateInstance<AnimationClip>();
			Set(bow, "_frameRate", 8f);
			Set(bow, "_frames", new List<Sprite> { new Sprite(), new Sprite(), new Sprite(), new Sprite() });
			var tester = king.AddComponent<AIAnimationTester>();
			tester.ai = ai;
			// Four entries play states 10 to 13 facing west, and only the last loops. Each clip
			// has four frames at 8 fps, so it lasts 0.5 s.
			tester.animations = Enumerable.Range(0, 4).Select(i => new AnimationTest { animationState = 10 + i, direction = Direction.West, loop = i == 3, animationClip = bow }).ToList();
			king.SetActive(true);
			Make<KickstarterThroneRoomeTimeline>("Timeline").kingAnimations = tester;

			Press(KeyCode.Comma);
			// Comma plays the third entry, state 12, which does not loop, so after 40 frames the
			// state is back to 0.
			Assert.Equal(12, ai.animation);
			Assert.True(ai.OverrideFacingDirection);
			StandIn.RunFrames(40);
			Assert.Equal(0, ai.animation);
			Press(KeyCode.Period);
			StandIn.RunFrames(40);
			// Period plays the fourth entry, which loops, so it is still at 13 after 40 frames.
			Assert.Equal(13, ai.animation);
			AssertNoExceptions();
		}

		/// <summary>
		/// The hit carries knockback 1, starts at the player's position and names the player as the
		/// sender.
		/// </summary>
		DamageHit Hit(NPC npc, float damage, DamageType type) =>
			npc.ReceiveDamage(new DamageInfo { damage = damage, damageType = type, hitPoint = Player.transform.position, knockBack = 1, sender = Player.transform });
	}
}
