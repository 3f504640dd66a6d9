using System;
using TMPro;
using UnityEngine;
using Xunit;

namespace Wish.Tests
{
	public class WorldTests : WorldTest
	{
		/// <summary>
		/// Reads the named private field of owner and casts it to a TextMeshProUGUI, so a field of
		/// another type throws instead of returning text.
		/// </summary>
		string Text(object owner, string field) => ((TextMeshProUGUI)Field(owner, field)).text;

		// time of day, weather, sleep and the overnight update
		[Fact]
		public void TheClockReadsSixAmTurnsRedAtTenHoldsAtTenToMidnightAndEachNightAgesTasksUntilOneIsDropped()
		{
			DayCycle day = MakeDay();
			StandIn.RunFrames(2);
			Assert.Equal("Day 1", Text(day, "_dayTMP"));
			Assert.Equal("06: 00 AM", Text(day, "_timeTMP"));
			day.Time = new DateTime(1, 2, 1, 22, 0, 0, DateTimeKind.Utc);
			StandIn.RunFrames(2);
			Assert.Equal("<color=red>10: 00 PM", Text(day, "_timeTMP"));
			// Starting at 23:45, 1200 frames run well past midnight, yet the clock stops at 23:50,
			// the day stays 1 and the player is not put to sleep.
			day.Time = new DateTime(1, 2, 1, 23, 45, 0, DateTimeKind.Utc);
			StandIn.RunFrames(1200);
			Assert.Equal(new DateTime(1, 2, 1, 23, 50, 0), day.Time);
			Assert.Equal(1, DayCycle.Day);
			Assert.False(Player.Sleeping);

			// each night moves a task's "Days" on; a three-day task is dropped on the fourth night
			var quests = MakeWired<QuestManager>("QuestManager");
			quests.Initialize();
			Player.QuestList.StartQuest("ThreeDayTaskQuest");
			Quest task = Player.QuestList.GetQuest("ThreeDayTaskQuest");
			// After night n the task's "Days" progress equals n, so three nights leave it at 3 and
			// the counter shows Day 4.
			for (int night = 1; night <= 3; night++)
			{
				SleepThroughTheNight();
				Assert.Equal(night, task.GetProgress("Days"));
			}
			Assert.Equal("Day 4", Text(day, "_dayTMP"));
			SleepThroughTheNight();
			Assert.False(Player.QuestList.HasQuest("ThreeDayTaskQuest"));
			AssertNoExceptions();
		}

		/// <summary>A door to Town (a trigger at `at`) that places the player at (3,4) of Town.</summary>
		ScenePortalSpot MakeDoor(Vector3 at)
		{
			var go = new GameObject("Door");
			// The object stays inactive until all components and fields are set, so the door's
			// Awake and OnEnable see a finished setup when it is activated.
			go.SetActive(false);
			go.transform.position = at;
			var area = go.AddComponent<BoxCollider2D>();
			area.isTrigger = true;
			area.size = new Vector2(1, 2);
			var door = go.AddComponent<ScenePortalSpot>();
			door.SetScene("Town");
			door.SetTeleportDestination(new Vector2(3, 4));
			Set(door, "_facingDirection", Direction.Any);
			Set(door, "_progessChecks", new System.Collections.Generic.List<Progress>());
			go.SetActive(true);
			return door;
		}

		// travel between scenes
		[Fact]
		public void WalkingIntoADoorFadesSavesLoadsItsSceneAndPlacesThePlayer()
		{
			MakeDay();
			// Each area scene holds its own GameManager; a chair is saved for Town (build index 2).
			ScenePortalManager.onLoadedScene += () => Make<GameManager>("GameManager");
			var chair = Make<Decoration>("Chair", Hold);
			chair.size = new Vector2Int(6, 6);
			var placeable = Make<Placeable>("ChairItem", Hold);
			placeable._decoration = chair;
			ItemDatabase.GetItemData(10510).useItem = placeable;
			GameSave.Instance.SaveDecoration(new DecorationPositionData { x = 12, y = 12, id = 10510, sceneID = 2 });
			MakeDoor(new Vector3(20, 10));
			// Three units left of the door's centre, so walking right enters its 1-wide trigger.
			Player.transform.position = new Vector3(17, 10);
			var fade = ScenePortalManager.Instance.screenFade;
			Assert.True(WalkRightUntil(() => fade.color.a > 0f));
			Assert.True(StandIn.RunUntil(() => !GameManager.SceneTransitioning, 5f));
			Assert.Equal("Town", ScenePortalManager.ActiveSceneName);
			Assert.Equal(new Vector2(3, 4), (Vector2)Player.transform.position);
			Assert.Equal(0f, fade.color.a);
			Assert.True(System.IO.File.Exists(System.IO.Path.Combine(DataPath, "Saves", "Tester.save")));
			Assert.False(Player.Paused);
			// Back to the farm and to Town again: the chair stands once.
			foreach (string area in new[] { "Farm", "Town" })
			{
				ScenePortalManager.Instance.ChangeScene(new Vector2(3, 4), area);
				Assert.True(StandIn.RunUntil(() => !GameManager.SceneTransitioning, 5f));
			}
			// Exactly one chair with this id exists after leaving Town and returning, so reloading
			// the scene does not place the saved decoration twice.
			Assert.Single(UnityEngine.Object.FindObjectsOfType<Decoration>(), d => d.id == 10510);
			AssertNoExceptions();
		}

		[Fact]
		public void TheNightAfterFebTwentyEighthOfALeapYearStartsTheNextYear()
		{
			DayCycle day = MakeDay();
			// The leap-year test expects the night after this date to move the clock to February 1
			// of year 5.
			day.Time = new DateTime(4, 2, 28, 20, 0, 0, DateTimeKind.Utc);
			day.Initialize();
			SleepThroughTheNight();
			StandIn.RunFrames(120);
			Assert.Equal(new DateTime(5, 2, 1), day.Time.Date);
			Assert.Equal("Day 113", Text(day, "_dayTMP"));
			Assert.False(Player.Sleeping);
			AssertNoExceptions();
		}
	}
}
