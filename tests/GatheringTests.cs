using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Wish.Tests
{
	public class GatheringTests : WorldTest
	{
		Tree MakeTree(Vector3Int position)
		{
			var go = new GameObject("Tree");
			go.SetActive(false);
			var graphics = Make<MeshGenerator>("Graphics", go.transform);
			graphics.gameObject.AddComponent<MeshRenderer>();
			Make<Slider>("Health", go.transform);
			var tree = go.AddComponent<Tree>();
			foreach (string part in new[] { "_stump", "_decals", "_shadow", "_mushroom", "_cobweb" })
				Set(tree, part, Make<Transform>(part, go.transform).gameObject);
			Set(tree, "_itemData", ItemDatabase.GetItemData(3001));
			Set(tree, "_woodHitSounds", new AudioClip[1]);
			Set(tree, "_treeHitParticle", Particle());
			Set(tree, "_barkParticles", Particle());
			Set(tree, "_fallCurve", new AnimationCurve());
			tree.treeHealth = 10;
			tree.stumpHealth = 5;
			tree.axeable = true;
			tree.size = new Vector2Int(6, 6);
			go.SetActive(true);
			tree.Position = position;
			return tree;
		}

		// D1: chop trees and clear wood
		[Fact]
		public void AFelledTreeDropsLogsAndItsStumpTwoFewer()
		{
			Tree tree = MakeTree(new Vector3Int(60, 0, 0));
			tree.data.mushroom = true;
			tree.Hit(10, Vector3.zero, false);
			StandIn.RunFrames(180);
			var logs = Object.FindObjectsOfType<Pickup>().Where(p => p.Item.ID() == 3001).ToList();
			// 4-6 logs plus the mushroom (also 3001 here)
			Assert.InRange(logs.Count, 5, 7);
			Assert.Equal(5f, GameSave.CurrentCharacter.Professions[ProfessionType.Exploration].experience);
			tree.Hit(5, Vector3.zero, false);
			StandIn.RunFrames(180);
			int stumpLogs = Object.FindObjectsOfType<Pickup>().Count(p => p.Item.ID() == 3001) - logs.Count;
			Assert.InRange(stumpLogs, 2, 4);
			Assert.False(tree);
			Assert.False(GameManager.Instance.TryGetObjectSubTile<Decoration>(new Vector3Int(60, 0, 0), out _));
			AssertNoExceptions();
		}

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
