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
	}
}
