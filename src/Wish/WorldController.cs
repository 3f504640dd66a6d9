/*
 * Runs world setup and the nightly world and character updates. SetupWorld places scene
 * decorations, spawns foliage, generates bulletin board tasks, rolls weather and sets the
 * "setupworld" flag. The overnight methods split world changes from character changes, such as
 * quest day counters, weekly resets and mail. Decoration placement marks each scene with a
 * "Preplaced" flag, so the catch-up method fills in only scenes that were never marked.
 */
using System.Linq;
using UnityEngine;

namespace Wish {
public class WorldController : SingletonBehaviour<WorldController> {
	public void SetupWorld() {
		SetPrePlacedDecorations();
		FoliageManager.Instance.SpawnInitialForageables();
		FoliageManager.Instance.SpawnInitialTrees();
		BulletinBoardManager.Instance.GenerateTravelingMerchants();
		BulletinBoardManager.Instance.GenerateDailyTasks(BulletinBoardType.SunHaven);
		BulletinBoardManager.Instance.GenerateDailyTasks(BulletinBoardType.Nelvari);
		BulletinBoardManager.Instance.GenerateDailyTasks(BulletinBoardType.Withergate);
		BulletinBoardManager.Instance.GenerateWeeklyBarracksTasks();
		FoliageManager.Instance.SpawnForageablesOvernight();
		DayCycle.RollForRain();
		GameSave.Instance.SetProgressBoolWorld("setupworld");
		MailManager.Instance.UpdateMailForDay();
		Debug.Log("Setup World");
	}

	/// <summary>
	/// Places every scene's pre-placed decorations without checking its flag, then marks the scene
	/// as done.
	/// </summary>
	public static void SetPrePlacedDecorations() {
		foreach (var sceneSettings in SceneSettingsManager.Instance.sceneDictionary) {
			foreach (var decorationSpot in sceneSettings.Value.prePlacedDecorations) {
				GameManager.Instance.SetDecorationSubTile(new Vector3Int(decorationSpot.position.x, decorationSpot.position.y, decorationSpot.position.z), decorationSpot.id, sceneSettings.Key, null, true, true, false, true);
			}

			GameSave.Instance.SetProgressBoolWorld("Preplaced" + sceneSettings.Key);
		}
	}

	public static void SetPrePlacedDecorationsForMissingScenes() {
		foreach (var sceneSettings in SceneSettingsManager.Instance.sceneDictionary) {
			// Skips scene keys below 153 and any scene already marked, so repeated calls never
			// place a scene twice.
			if (sceneSettings.Key < 153 || GameSave.Instance.GetProgressBoolWorld("Preplaced" + sceneSettings.Key)) {
				continue;
			}

			foreach (var decorationSpot in sceneSettings.Value.prePlacedDecorations) {
				GameManager.Instance.SetDecorationSubTile(new Vector3Int(decorationSpot.position.x, decorationSpot.position.y, decorationSpot.position.z), decorationSpot.id, sceneSettings.Key, null, true, true, false, true);
			}

			GameSave.Instance.SetProgressBoolWorld("Preplaced" + sceneSettings.Key);
		}
	}

	public void UpdateWorldForOverNight() {
        Debug.Log("Updating world overnight");
		FoliageManager.Instance.SpawnForageablesOvernight();
		BulletinBoardManager.Instance.GenerateTravelingMerchants();

		DayCycle.RollForRain();
        GameManager.Instance.UpdateWaterOvernight();
        GameManager.Instance.UpdateDecorationsOvernight();
        // Clears the day-only mine unlocks, which is why the temporary key lasts one day.
        MineGenerator2.RemoveTempUnlocks();
    }

	public void UpdateCharacterOvernight() {
		if (Player.Instance.QuestList.HasQuest("TheSunDragonsProtection8Quest")) {
			Quest quest = Player.Instance.QuestList.GetQuest("TheSunDragonsProtection8Quest");
			float progress = quest.GetProgress("waitForElios");
			// The wait counter goes up one per night and is capped at 2.
			quest.SetProgress("waitForElios", Mathf.Min(progress + 1f, 2f));
		}

        // ToList copies the log first, because AbandonQuest may change questLog during the loop.
        foreach (var questBundle in Player.Instance.QuestList.questLog.Values.ToList())
        {
            var quest = questBundle.quest;
            var daysProgress = quest.GetProgress("Days");
            quest.SetProgress("Days", daysProgress + 1);
            // The test uses the value read before the increment. With daysToDo 3, a quest reading
            // 2 only advances to 3, and one reading 3 is set to 4 and abandoned. A daysToDo of 0
            // or less never expires.
            if (quest.questAsset.daysToDo > 0 && daysProgress >= quest.questAsset.daysToDo)
                Player.Instance.QuestList.AbandonQuest(quest.questAsset.name);
        }

        BulletinBoardManager.Instance.GenerateDailyTasks(BulletinBoardType.SunHaven);
        BulletinBoardManager.Instance.GenerateDailyTasks(BulletinBoardType.Nelvari);
        BulletinBoardManager.Instance.GenerateDailyTasks(BulletinBoardType.Withergate);

		// Weekly reset on days 1, 8, 15 and so on.
		if (DayCycle.Day % 7 == 1) {
			GameSave.Instance.SetProgressBoolCharacter("UsedEliosWater", false);
			GameSave.Instance.SetProgressBoolCharacter("UsedWishingwell", false);
			BulletinBoardManager.Instance.GenerateWeeklyBarracksTasks();
		}

		MailManager.Instance.UpdateMailForDay();
		NPCManager.Instance.UpdateAnimalsOvernight();
		SaleManager.Instance.ResetShops();
		// Called every night, whether or not the quest is active.
		Player.Instance.QuestList.CompleteQuest("Intro3Quest");
	}
}
}
