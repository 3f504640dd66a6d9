/*
 * Tests the player in the WorldTest scene: walking with a held key, stopping while paused, earning
 * coins and farming experience, sleeping in a bed through to the next day, and how a chained
 * dialogue behaves after beds are refused. Each test drives frames through StandIn and ends with
 * AssertNoExceptions.
 */
using UnityEngine;
using Xunit;

namespace Wish.Tests
{
	public class PlayerTests : WorldTest
	{
		// the Player class
		[Fact]
		public void PlayerWalksWithAKeyStopsWhenPausedAndEarnsCoinsAndExp()
		{
			Player.transform.position = new Vector3(10, 10, 0);
			// Holding D for 30 frames must move the player more than one unit to the right of 10.
			StandIn.SetKey(KeyCode.D, true);
			StandIn.RunFrames(30);
			Assert.True(Player.transform.position.x > 11f, "x=" + Player.transform.position.x);
			// While a pause object is registered, 30 more frames leave x unchanged to three
			// decimals.
			Player.AddPauseObject("test");
			float x = Player.transform.position.x;
			StandIn.RunFrames(30);
			Assert.Equal(x, Player.transform.position.x, 3);
			Player.RemovePauseObject("test");
			int coins = GameSave.Instance.CurrentWorld.coins;
			Player.AddMoney(200);
			Assert.Equal(coins + 200, GameSave.Instance.CurrentWorld.coins);
			Player.AddEXP(ProfessionType.Farming, 30);
			Assert.Equal(30, GameSave.CurrentCharacter.Professions[ProfessionType.Farming].experience);
			AssertNoExceptions();
		}
	
		// the player sleeps in a bed through the overnight screen into the next morning
		[Fact]
		public void PlayerSleepsInABedAndWakesOnTheNextDay()
		{
			MakeDay();
			MakeBed(new Vector3(20, 10));
			Player.transform.position = new Vector3(17, 10);
			// Spending mana first makes the morning refill visible.
			Player.UseMana(10);
			Assert.True(WalkRightUntil(() => DialogueController.Instance.DialogueOnGoing));
			// Walking into the bed opens the dialogue, and answering the first option puts the
			// player to sleep.
			Assert.True(AnswerFirstUntil(() => Player.Sleeping));
			var overnight = (GameObject)Field(UIHandler.Instance, "_overnightUI");
			Assert.True(StandIn.RunUntil(() => overnight.activeSelf, 5f));
			Assert.Equal(2, DayCycle.Day);
			Press(KeyCode.Space);
			Assert.False(overnight.activeSelf);
			Assert.False(Player.Sleeping);
			Assert.Equal(Player.MaxMana, Player.Mana);
			Assert.True(GameSave.Instance.GetProgressBoolWorld("Day2"));
			// Waking writes the Tester save file under DataPath.
			Assert.True(System.IO.File.Exists(System.IO.Path.Combine(DataPath, "Saves", "Tester.save")));
			AssertNoExceptions();
		}

		[Fact]
		public void RefusedBedsLeaveALaterChainedDialogueOpen()
		{
			MakeDay();
			var bed = MakeBed(new Vector3(20, 10));
			bed.hasMarriageRequirement = true;
			bed.NPC = "Anne";
			// The bed needs marriage to Anne, so each attempt is refused and its dialogue answered
			// and closed.
			for (int i = 0; i < 2; i++)
			{
				bed.FailAttemptToSleep();
				Assert.True(AnswerFirstUntil(() => !DialogueController.Instance.DialogueOnGoing));
				StandIn.RunFrames(60);
			}
			bool answered = false;
			var second = new DialogueNode { dialogueText = new System.Collections.Generic.List<string> { "Second" } };
			DialogueController.Instance.PushDialogue(new DialogueNode { dialogueText = new System.Collections.Generic.List<string> { "First" }, responses = new System.Collections.Generic.Dictionary<int, Response>
				{ { 1, new Response { responseText = delegate { return "Next"; }, action = delegate { answered = true; DialogueController.Instance.CancelDialogue(true, () => DialogueController.Instance.PushDialogue(second)); } } } } });
			Assert.True(AnswerFirstUntil(() => answered));
			StandIn.RunFrames(60);
			Assert.True(DialogueController.Instance.DialogueOnGoing);
			AssertNoExceptions();
		}
	}
}
