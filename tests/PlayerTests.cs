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
			LoadFarm();
			Player player = MakePlayer(new Vector2(10, 10));
			StandIn.Step();
			StandIn.SetKey(KeyCode.D, true);
			StandIn.RunFrames(30);
			Assert.True(player.transform.position.x > 11f, "x=" + player.transform.position.x);
			player.AddPauseObject("test");
			float x = player.transform.position.x;
			StandIn.RunFrames(30);
			Assert.Equal(x, player.transform.position.x, 3);
			player.RemovePauseObject("test");
			player.AddMoney(200);
			Assert.Equal(1000, Save.CurrentWorld.coins);
			player.AddEXP(ProfessionType.Farming, 30);
			Assert.Equal(30, FarmingExp());
			NoExceptions();
		}
		float FarmingExp() => GameSave.CurrentCharacter.Professions[ProfessionType.Farming].experience;
	}
}
