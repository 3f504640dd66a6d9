using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Wish.Tests
{
	public class CombatTests : FarmSceneTest
	{
		/// <summary>The level-up banner and the skill tree panel as the HUD holds them, each tree with that many nodes.</summary>
		(TextMeshProUGUI banner, Dictionary<ProfessionType, SkillTree> trees) SkillsUI(int nodes)
		{
			var ui = Child("HUD", null);
			ui.SetActive(false);
			var banner = Make<ProfessionLevelup>("Levelup", ui.transform);
			var text = Make<TextMeshProUGUI>("LevelupTMP", banner.transform);
			Set(banner, "levelUpTMP", text);
			Set(banner, "canvasGroup", banner.gameObject.AddComponent<CanvasGroup>());
			var help = Make<HelpNotification>("HelpNotification", ui.transform);
			var objective = Make<HelpObjective>("Objective", Holder);
			objective.notificationTMP = objective.gameObject.AddComponent<TextMeshProUGUI>();
			objective.gameObject.AddComponent<RectTransform>();
			objective.gameObject.AddComponent<TextSizer>();
			Set(help, "helpObjectivePrefab", objective);
			Set(help, "notificationsParent", help.transform);
			var skills = Make<Skills>("Skills", ui.transform);
			var trees = new Dictionary<ProfessionType, SkillTree>();
			foreach (var (profession, field, image) in new[] { (ProfessionType.Combat, "_combatPanel", "combatSkillPointAvailable"), (ProfessionType.Farming, "_farmingPanel", "farmingSkillPointAvailable"),
				(ProfessionType.Mining, "_miningPanel", "miningSkillPointAvailable"), (ProfessionType.Exploration, "_artisanryPanel", "explorationSkillPointAvailable") })
			{
				var tree = Make<SkillTree>(field, skills.transform);
				Set(tree, "_levelTMP", Make<TextMeshProUGUI>("Level", tree.transform));
				Set(tree, "_skillPointsTMP", Make<TextMeshProUGUI>("Points", tree.transform));
				Set(tree, "_backdrops", new List<GameObject>());
				Set(tree, "_locks", new List<GameObject>());
				for (int i = 0; i < nodes; i++) Make<SkillNode>(profession + "Node" + i, tree.transform).nodeName = profession + "Node" + i;
				Set(skills, field, tree);
				Set(skills, image, Make<Image>(image, skills.transform));
				trees[profession] = tree;
			}
			Set(skills, "skillButtons", Enumerable.Range(0, 4).Select(i => Make<Image>("Button" + i, skills.transform)).ToList());
			Set(skills, "skillsPanel", skills.gameObject);
			ui.SetActive(true);
			return (text, trees);
		}

		static string Text(SkillTree tree, string child) => tree.transform.Find(child).GetComponent<TextMeshProUGUI>().text;

		// H4: professions, EXP and the skill tree
		[Fact]
		public void ExpRaisesTheLevelShowsTheBannerAndTheSkillPointsAndTheStats()
		{
			var (banner, trees) = SkillsUI(10);
			GameSave.CurrentCharacter.AddExp(ProfessionType.Combat, 100);
			Assert.Equal(2, GameSave.CurrentCharacter.Professions[ProfessionType.Combat].level);
			Assert.Equal("Level 2 Combat!", banner.text);

			GameSave.CurrentCharacter.AddExp(ProfessionType.Farming, Profession.GetExpFromLevel(4));
			GameSave.CurrentCharacter.AddExp(ProfessionType.Combat, Profession.GetExpFromLevel(4) - 100);
			// The farming tab button opens its panel; the open panel is recounted each frame.
			Object.FindObjectOfType<Skills>().EnablePanel(trees[ProfessionType.Farming].transform);
			StandIn.RunFrames(2);
			NoExceptions();
			Assert.Equal("Level: 4", Text(trees[ProfessionType.Farming], "Level"));
			Assert.Equal("Skill Points: 3", Text(trees[ProfessionType.Farming], "Points"));
			Assert.Equal("Level 4 Combat!", banner.text);
			Assert.Equal(12f, Player.GetComponentInChildren<SkillStats>().GetStat(StatType.AttackDamage));
		}

		/// <summary>A sword (0.5 s swing, frame rate 18) whose 5-10 hitbox reaches a unit around the player; a target dummy and the floating text at that position.</summary>
		(Sword sword, TextMeshProUGUI lastText) SwordAndDummy(Vector3 dummyAt)
		{
			var texts = Child("FloatingTextManager", null);
			texts.SetActive(false);
			var floating = Make<FloatingText>("FloatingText", Holder);
			var label = floating.gameObject.AddComponent<TextMeshProUGUI>();
			Set(floating, "_damageText", label);
			var manager = texts.AddComponent<FloatingTextManager>();
			Set(manager, "_floatingTextPrefab", floating);
			Set(manager, "_duration", 1f);
			Set(manager, "_damageColors", System.Enum.GetValues(typeof(DamageType)).Cast<DamageType>().ToDictionary(t => t, t => Color.white));
			Set(manager, "_critDamageColors", System.Enum.GetValues(typeof(DamageType)).Cast<DamageType>().ToDictionary(t => t, t => Color.red));
			texts.SetActive(true);

			var dummyObject = Child("TargetDummy", null);
			dummyObject.SetActive(false);
			dummyObject.transform.position = dummyAt;
			dummyObject.AddComponent<BoxCollider2D>().size = Vector2.one;
			Make<Animator>("Graphics", dummyObject.transform);
			Set(dummyObject.AddComponent<TargetDummy>(), "_dummyParticles", Make<ParticleSystem>("Hit", Holder));
			dummyObject.SetActive(true);

			var swordObject = Child("SwordUseItem", Holder);
			swordObject.AddComponent<SpriteRenderer>();
			swordObject.AddComponent<Animator>();
			var sword = swordObject.AddComponent<Sword>();
			var hitbox = Child("Hitbox", swordObject.transform);
			var trigger = hitbox.AddComponent<BoxCollider2D>();
			trigger.isTrigger = true;
			trigger.size = new Vector2(2f, 2f);
			Set(sword, "_damageSources", new List<DamageSource> { hitbox.AddComponent<DamageSource>() });
			Set(sword, "_attackAnimation", Clip(6, 12));
			Set(sword, "_frameRate", 18f);
			hitbox.SetActive(false);
			ItemDatabase.GetItemData(3050).useItem = sword;
			return (sword, label);
		}

		// H1: swing weapons and tools, resolve hits (target dummy)
		[Fact]
		public void ASwordSwingTakesTheSwingTimeAndHitsTheDummyForItsDamageRange()
		{
			SwordAndDummy(new Vector3(1f, 0f, 0f));
			GameSave.CurrentCharacter.StatBonuses[StatType.Accuracy] = 0.5f;
			Hold(3050);
			var sword = Assert.IsType<Sword>(Player.UseItem);
			var hitbox = sword.transform.Find("Hitbox").gameObject;
			StandIn.SetMousePosition(new Vector3(3f, 0f, 0f));
			StandIn.SetMouseButton(0, true);
			StandIn.Step();
			StandIn.SetMouseButton(0, false);
			Assert.True(sword.Attacking);
			Assert.Equal(Direction.MouseRight, Player.facingDirection);
			float start = Time.time;
			hitbox.SetActive(true); // the swing animation's hit frame enables the hitbox
			StandIn.RunFrames(2);
			hitbox.SetActive(false);
			Assert.True(StandIn.RunUntil(() => !sword.Attacking, 2f));
			Assert.InRange(Time.time - start, 0.30f, 0.36f);
			NoExceptions();
			Assert.Equal(1, GameSave.Instance.GetProgressIntCharacter("HitDummy"));
			// Combat level 1 adds 3 attack damage: 1.03 times the rolled 7.5-10.
			var shown = Object.FindObjectsOfType<FloatingText>().Select(t => int.Parse(t.GetComponent<TextMeshProUGUI>().text)).Single();
			Assert.InRange(shown, 7, 10);
			Assert.Equal(9.375f, DamageCalculator.CalculateFinalDamage(20, 40, 0.25f), 3);
		}
	}
}
