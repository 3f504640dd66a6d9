using UnityEngine;
using Xunit;

namespace Wish.Tests
{
	public class PlayerTests : WorldTest
	{
		// issue 8: the Player class
		[Fact]
		public void PlayerWalksWithAKeyStopsWhenPausedAndEarnsCoinsAndExp()
		{
			Player.transform.position = new Vector3(10, 10, 0);
			StandIn.SetKey(KeyCode.D, true);
			StandIn.RunFrames(30);
			Assert.True(Player.transform.position.x > 11f, "x=" + Player.transform.position.x);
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
	}
}
