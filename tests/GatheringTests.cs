using System.Linq;
using UnityEngine;
using Xunit;

namespace Wish.Tests
{
	public class GatheringTests : WorldTest
	{
		// D2: forage, fruit trees, treasure chests and dropped items
		[Fact]
		public void ASpawnedPickupWalkedOverJoinsTheInventory()
		{
			Pickup.Spawn(3f, 0f, 0f, 3001, 3);
			StandIn.RunFrames(60);
			Player.transform.position = new Vector3(3f, 0f, 0f);
			StandIn.RunFrames(120);
			AssertNoExceptions();
			Assert.Equal(3, Inv.GetAmount(3001));
		}
	}
}
