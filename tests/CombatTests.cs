/*
 * Drives combat features end to end in a built scene. Each fact assembles what it needs through a
 * builder method (skill HUD, floating damage text, sword and dummy, slime spawning, spell dropdown
 * and fire spell), then feeds input, damage or EXP and steps frames before asserting on scene
 * objects and the character's save data. Builders create a parent inactive, fill serialized fields
 * through Set and activate it last, so the components wake with their references in place. Several
 * facts share SlimeScene, which returns the one active spawned slime, and every fact calls
 * NoExceptions after stepping frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Wish.Tests
{
	/// <summary>
	/// Each fact builds its combat objects on top of the scene the base class provides, through the
	/// builder methods below.
	/// </summary>
	public class CombatTests : FarmSceneTest
	{
		/// <summary>The level-up banner and the skill tree panel as the HUD holds them, each tree with that many nodes.</summary>
		(TextMeshProUGUI banner, Dictionary<ProfessionType, SkillTree> trees) SkillsUI(int nodes)
		{
			// The HUD stays inactive so the banner, help notification and Skills components only
			// wake once every field below is set at the SetActive(true) call.
			var ui = Child("HUD", null);
			ui.SetActive(false);
			var banner = Make<ProfessionLevelup>("Levelup", ui.transform);
			var text = Make<TextMeshProUGUI>("LevelupTMP", banner.transform);
			Set(banner, "levelUpTMP", text);
			Set(banner, "canvasGroup", banner.gameObject.AddComponent<CanvasGroup>());
			var help = Make<HelpNotification>("HelpNotification", ui.transform);
			// The help objective is made under Holder and handed to the help notification as its
			// prefab, with its own TextMeshProUGUI, RectTransform and TextSizer.
			var objective = Make<HelpObjective>("Objective", Holder);
			objective.notificationTMP = objective.gameObject.AddComponent<TextMeshProUGUI>();
			objective.gameObject.AddComponent<RectTransform>();
			objective.gameObject.AddComponent<TextSizer>();
			Set(help, "helpObjectivePrefab", objective);
			Set(help, "notificationsParent", help.transform);
			var skills = Make<Skills>("Skills", ui.transform);
			var trees = new Dictionary<ProfessionType, SkillTree>();
			// Each tuple pairs a profession with the Skills field that holds its tree and the
			// Skills field that holds its skill-point image; Exploration's tree goes into
			// "_artisanryPanel" as written.
			foreach (var (profession, field, image) in new[] { (ProfessionType.Combat, "_combatPanel", "combatSkillPointAvailable"), (ProfessionType.Farming, "_farmingPanel", "farmingSkillPointAvailable"),
				(ProfessionType.Mining, "_miningPanel", "miningSkillPointAvailable"), (ProfessionType.Exploration, "_artisanryPanel", "explorationSkillPointAvailable") })
			{
				var tree = Make<SkillTree>(field, skills.transform);
				Set(tree, "_levelTMP", Make<TextMeshProUGUI>("Level", tree.transform));
				Set(tree, "_skillPointsTMP", Make<TextMeshProUGUI>("Points", tree.transform));
				Set(tree, "_backdrops", new List<GameObject>());
				Set(tree, "_locks", new List<GameObject>());
				// Nodes get both their object name and nodeName from profession and index, so with
				// nodes = 10 the combat tree holds CombatNode0 through CombatNode9.
				for (int i = 0; i < nodes; i++) Make<SkillNode>(profession + "Node" + i, tree.transform).nodeName = profession + "Node" + i;
				Set(skills, field, tree);
				Set(skills, image, Make<Image>(image, skills.transform));
				// The returned dictionary lets facts reach a profession's tree without searching
				// the Skills panel.
				trees[profession] = tree;
			}
			Set(skills, "skillButtons", Enumerable.Range(0, 4).Select(i => Make<Image>("Button" + i, skills.transform)).ToList());
			Set(skills, "skillsPanel", skills.gameObject);
			ui.SetActive(true);
			// Returns the banner's TextMeshProUGUI rather than the ProfessionLevelup component, so
			// facts read the banner text directly.
			return (text, trees);
		}

		/// <summary>
		/// Reads the text of the "Level" or "Points" child that SkillsUI made; for any other name
		/// Find returns null and the call throws.
		/// </summary>
		static string Text(SkillTree tree, string child) => tree.transform.Find(child).GetComponent<TextMeshProUGUI>().text;

		// professions, EXP and the skill tree
		[Fact]
		public void ExpRaisesTheLevelShowsTheBannerAndTheSkillPointsAndTheStats()
		{
			var (banner, trees) = SkillsUI(10);
			// 100 EXP takes combat from level 1 to 2 and sets the banner text within the call,
			// with no frame stepped.
			GameSave.CurrentCharacter.AddExp(ProfessionType.Combat, 100);
			Assert.Equal(2, GameSave.CurrentCharacter.Professions[ProfessionType.Combat].level);
			Assert.Equal("Level 2 Combat!", banner.text);

			GameSave.CurrentCharacter.AddExp(ProfessionType.Farming, Profession.GetExpFromLevel(4));
			// GetExpFromLevel(4) is treated as the total for level 4, so combat, already holding
			// 100, gets only the difference to land on level 4 like farming.
			GameSave.CurrentCharacter.AddExp(ProfessionType.Combat, Profession.GetExpFromLevel(4) - 100);
			// The farming tab button opens its panel; the open panel is recounted each frame.
			Object.FindObjectOfType<Skills>().EnablePanel(trees[ProfessionType.Farming].transform);
			// Two frames let the open farming panel refresh its level and point texts.
			StandIn.RunFrames(2);
			NoExceptions();
			Assert.Equal("Level: 4", Text(trees[ProfessionType.Farming], "Level"));
			// Three points at level 4 is one per level gained from level 1, none spent.
			Assert.Equal("Skill Points: 3", Text(trees[ProfessionType.Farming], "Points"));
			Assert.Equal("Level 4 Combat!", banner.text);
			// 12 at combat level 4 is 3 per level, the same rate the sword fact gives for level 1.
			Assert.Equal(12f, Player.GetComponentInChildren<SkillStats>().GetStat(StatType.AttackDamage));
		}

		/// <summary>The floating damage text manager; returns its prefab's text.</summary>
		TextMeshProUGUI FloatingTexts()
		{
			// The manager stays inactive until its prefab, duration and color tables are set.
			var texts = Child("FloatingTextManager", null);
			texts.SetActive(false);
			// This FloatingText, made under Holder, serves as the prefab; the sword fact reads the
			// shown number from the copies it finds in the scene.
			var floating = Make<FloatingText>("FloatingText", Holder);
			var label = floating.gameObject.AddComponent<TextMeshProUGUI>();
			Set(floating, "_damageText", label);
			var manager = texts.AddComponent<FloatingTextManager>();
			Set(manager, "_floatingTextPrefab", floating);
			Set(manager, "_duration", 1f);
			// Every DamageType maps to white here and to red in the crit table, so no damage type
			// is missing from either dictionary.
			Set(manager, "_damageColors", System.Enum.GetValues(typeof(DamageType)).Cast<DamageType>().ToDictionary(t => t, t => Color.white));
			Set(manager, "_critDamageColors", System.Enum.GetValues(typeof(DamageType)).Cast<DamageType>().ToDictionary(t => t, t => Color.red));
			texts.SetActive(true);
			return label;
		}

		/// <summary>A sword (0.5 s swing, frame rate 18) whose 5-10 hitbox reaches a unit around the player; a target dummy and the floating text at that position.</summary>
		(Sword sword, TextMeshProUGUI lastText) SwordAndDummy(Vector3 dummyAt)
		{
			var label = FloatingTexts();

			var dummyObject = Child("TargetDummy", null);
			dummyObject.SetActive(false);
			dummyObject.transform.position = dummyAt;
			// The dummy's 1×1 box is what the sword's 2×2 trigger overlaps when the dummy stands
			// about one unit from the player.
			dummyObject.AddComponent<BoxCollider2D>().size = Vector2.one;
			Make<Animator>("Graphics", dummyObject.transform);
			Set(dummyObject.AddComponent<TargetDummy>(), "_dummyParticles", Make<ParticleSystem>("Hit", Holder));
			dummyObject.SetActive(true);

			var swordObject = Child("SwordUseItem", Holder);
			swordObject.AddComponent<SpriteRenderer>();
			swordObject.AddComponent<Animator>();
			var sword = swordObject.AddComponent<Sword>();
			// The hitbox holds the trigger and the sword's only DamageSource; it is left inactive
			// below, so it deals damage only while a fact turns it on.
			var hitbox = Child("Hitbox", swordObject.transform);
			var trigger = hitbox.AddComponent<BoxCollider2D>();
			trigger.isTrigger = true;
			trigger.size = new Vector2(2f, 2f);
			Set(sword, "_damageSources", new List<DamageSource> { hitbox.AddComponent<DamageSource>() });
			Set(sword, "_attackAnimation", Clip(6, 12));
			Set(sword, "_frameRate", 18f);
			hitbox.SetActive(false);
			// Making the sword item 3050's use item is what lets Hold(3050) put it in the player's
			// hand.
			ItemDatabase.GetItemData(3050).useItem = sword;
			return (sword, label);
		}

		// swing weapons and tools, resolve hits (target dummy)
		[Fact]
		public void ASwordSwingTakesTheSwingTimeAndHitsTheDummyForItsDamageRange()
		{
			SwordAndDummy(new Vector3(1f, 0f, 0f));
			GameSave.CurrentCharacter.StatBonuses[StatType.Accuracy] = 0.5f;
			Hold(3050);
			var sword = Assert.IsType<Sword>(Player.UseItem);
			var hitbox = sword.transform.Find("Hitbox").gameObject;
			// The mouse at (3, 0, 0) lies to the player's right, which the facing assertion relies
			// on.
			StandIn.SetMousePosition(new Vector3(3f, 0f, 0f));
			// The button is down for exactly one Step, so a single swing starts.
			StandIn.SetMouseButton(0, true);
			StandIn.Step();
			StandIn.SetMouseButton(0, false);
			Assert.True(sword.Attacking);
			Assert.Equal(Direction.MouseRight, Player.facingDirection);
			// Timing starts after the press step; the 0.30–0.36 s window covers the swing from
			// there until Attacking turns false.
			float start = Time.time;
			hitbox.SetActive(true); // the swing animation's hit frame enables the hitbox
			StandIn.RunFrames(2);
			hitbox.SetActive(false);
			// RunUntil returns false if the swing is still going after 2 s, failing the assertion.
			Assert.True(StandIn.RunUntil(() => !sword.Attacking, 2f));
			Assert.InRange(Time.time - start, 0.30f, 0.36f);
			NoExceptions();
			Assert.Equal(1, GameSave.Instance.GetProgressIntCharacter("HitDummy"));
			// Combat level 1 adds 3 attack damage: 1.03 times the rolled 7.5-10.
			var shown = Object.FindObjectsOfType<FloatingText>().Select(t => int.Parse(t.GetComponent<TextMeshProUGUI>().text)).Single();
			// 1.03 × 7.5 ≈ 7.7 and 1.03 × 10 = 10.3, so the shown whole number falls within 7–10.
			Assert.InRange(shown, 7, 10);
			// The calculator is checked on its own with fixed inputs, apart from the swing.
			Assert.Equal(9.375f, DamageCalculator.CalculateFinalDamage(20, 40, 0.25f), 3);
		}
	
		/// <summary>A slime prefab (power 5, an aggro range of 6 units, a health bar, dropping one item 1600) the enemy manager spawns from a one-spawner group at that position.</summary>
		EnemyAI SlimeScene(Vector3 spawnAt)
		{
			var settings = Child("PlaySettings", null);
			// The settings object is filled while inactive so PlaySettingsManager wakes with
			// spawnEnemies already on.
			settings.SetActive(false);
			var play = ScriptableObject.CreateInstance<PlaySettings>();
			play.spawnEnemies = true;
			Set(settings.AddComponent<PlaySettingsManager>(), "_playSettings", play);
			settings.SetActive(true);
			var slime = AIPrefab<EnemyAI>("Slime");
			slime.enemyName = "Slime";
			Set(slime, "_powerLevel", 5f);
			// One drop table with item 1600 at chance 1f; the facts expect exactly one such pickup
			// per kill.
			var drops = new RandomArray();
			Set(drops, "items", new[] { ItemDatabase.GetItemData(1600) });
			Set(drops, "chances", new[] { 1f });
			Set(slime, "_drops", new List<RandomArray> { drops });
			// The 6×6 trigger reaches 3 units each way from the slime, so a slime spawned at (2,
			// 0, 0) covers the origin.
			var aggro = Make<AggroRange>("AggroRange", slime.transform);
			var range = aggro.gameObject.AddComponent<BoxCollider2D>();
			range.isTrigger = true;
			range.size = new Vector2(6f, 6f);
			// The canvas holds the level and name texts and the health Slider the enemy fact
			// reads.
			var canvas = Make<EnemyCanvas>("Canvas", slime.transform);
			canvas.level = Make<TextMeshProUGUI>("Level", canvas.transform);
			canvas.name = Make<TextMeshProUGUI>("Name", canvas.transform);
			Make<Slider>("Health", canvas.transform);
			var manager = Child("EnemyManager", null);
			manager.SetActive(false);
			// The manager's only enemy is the slime prefab, matching the spawner's enemy name
			// "Slime".
			Set(manager.AddComponent<EnemyManager>(), "enemies", new List<EnemyAI> { slime });
			manager.SetActive(true);
			FloatingTexts();
			var group = Make<EnemySpawnGroup>("SpawnGroup");
			var spawner = Make<EnemySpawner>("Spawner", group.transform);
			spawner.enemy = "Slime";
			spawner.transform.position = spawnAt;
			group.spawners = new List<EnemySpawner> { spawner };
			// Initialize runs after the group and spawner exist, so it has a spawner to spawn
			// from.
			EnemyManager.Instance.Initialize();
			// Only EnemyAI objects active in the hierarchy count as spawned; the wait gives up
			// after 2 s.
			Assert.True(StandIn.RunUntil(() => Object.FindObjectsOfType<EnemyAI>().Any(e => e.gameObject.activeInHierarchy), 2f));
			// Single throws if more than one slime is active at that point.
			return Object.FindObjectsOfType<EnemyAI>().Single(e => e.gameObject.activeInHierarchy);
		}

		// enemies (AI, fighting, death and loot, respawning)
		[Fact]
		public void AnEnemyChasesThePlayerTakesScaledDamageDiesWithLootAndExpAndRespawns()
		{
			EnemyAI slime = SlimeScene(new Vector3(2f, 0f, 0f));
			Assert.True(StandIn.RunUntil(() => slime.AIState == AIState.Chase, 3f));
			// After 200 more frames the chasing slime must sit 0.5–0.65 units from the player.
			StandIn.RunFrames(200);
			Assert.InRange(Vector2.Distance(slime.transform.position, Player.transform.position), 0.5f, 0.65f);

			// A level 2 player hit of 10; after 30 frames the health bar reads 0.92 of full.
			slime.ReceiveDamage(new DamageInfo { damage = 10, level = 2, damageType = DamageType.Player, sender = Player.transform });
			StandIn.RunFrames(30);
			Assert.Equal(0.92f, slime.GetComponentInChildren<Slider>().value, 3);

			// 200 damage kills; EXP and the pickup are checked before any frame runs, so the kill
			// grants both within this call.
			slime.ReceiveDamage(new DamageInfo { damage = 200, level = 2, damageType = DamageType.Player, sender = Player.transform });
			float killedAt = Time.time;
			Assert.Equal(25f, GameSave.CurrentCharacter.Professions[ProfessionType.Combat].experience);
			Assert.Equal(1600, Assert.Single(Object.FindObjectsOfType<Pickup>()).Item.ID());
			// !slime turns true once Unity has destroyed the object, which must happen within 1 s.
			Assert.True(StandIn.RunUntil(() => !slime, 1f));
			// The new slime must appear within 12 s, and the next line narrows that to 7.5–9.5 s
			// after the kill.
			Assert.True(StandIn.RunUntil(() => Object.FindObjectsOfType<EnemyAI>().Any(e => e.gameObject.activeInHierarchy), 12f));
			Assert.InRange(Time.time - killedAt, 7.5f, 9.5f);
			NoExceptions();
		}

		// an enemy's thorns fly at the player
		[Fact]
		public void AChasingEnemyShootsTwoThornsAtThePlayer()
		{
			EnemyAI slime = SlimeScene(new Vector3(2f, 0f, 0f));
			Assert.True(StandIn.RunUntil(() => slime.AIState == AIState.Chase, 3f));
			// The thorn prefab lives under Holder with a Sprite child and a Rigidbody2D whose
			// velocity the assertions read.
			var thorn = Child("Thorn", Holder).AddComponent<Projectile>();
			Make<Transform>("Sprite", thorn.transform);
			thorn.gameObject.AddComponent<Rigidbody2D>();
			// The projectile manager wakes only after its thorn prefab and speed 5 are set.
			var manager = Child("Projectiles", null);
			manager.SetActive(false);
			var projectiles = manager.AddComponent<ProjectileManager>();
			Set(projectiles, "thorn", thorn);
			Set(projectiles, "thornSpeed", 5f);
			manager.SetActive(true);
			slime.SpawnThorn();
			StandIn.RunFrames(10);
			var shots = Object.FindObjectsOfType<Projectile>();
			// One SpawnThorn call must leave two projectiles after 10 frames.
			Assert.Equal(2, shots.Length);
			foreach (var shot in shots)
				Assert.True(Vector2.Dot(shot.GetComponent<Rigidbody2D>().velocity, Player.transform.position - slime.transform.position) > 0);
			NoExceptions();
		}

		/// <summary>The spell slot 1 dropdown on the inventory's spell image, the spell hint, and item 305 as a fire spell (16 flames, 0.05 s apart, 10 mana).</summary>
		SpellSelection SpellsUI()
		{
			var settings = Child("PlaySettings", null);
			settings.SetActive(false);
			var play = ScriptableObject.CreateInstance<PlaySettings>();
			// With unlockAllSpells off, which spells the dropdown offers depends on the skill
			// nodes a fact sets.
			play.unlockAllSpells = false;
			Set(settings.AddComponent<PlaySettingsManager>(), "_playSettings", play);
			settings.SetActive(true);
			var hints = Child("HelpTooltips", null);
			hints.SetActive(false);
			// Wire names each created child after its field, so the private "tooltip" field read
			// below and the "arrowPrefab" child found next are objects it made.
			var help = MultiplayerTests.Wire(hints.AddComponent<HelpTooltips>());
			var tooltip = (Transform)typeof(HelpTooltips).GetField("tooltip", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(help);
			tooltip.gameObject.AddComponent<RectTransform>();
			tooltip.gameObject.AddComponent<TextSizer>();
			Make<Image>("Arrow", hints.transform.Find("arrowPrefab"));
			hints.SetActive(true);
			var handler = Child("SpellHandler", null);
			handler.SetActive(false);
			MultiplayerTests.Wire(handler.AddComponent<SpellSelectionHandler>());
			handler.SetActive(true);
			// The slot is the inventory's own "spell1Image", wired so its empty UI fields are
			// filled.
			var slotImage = MultiplayerTests.Wire(Inv.GetComponentsInChildren<ItemImage>().First(i => i.name == "spell1Image"));
			var listing = MultiplayerTests.Wire(Make<ItemImage>("SpellListing", Holder));
			listing.gameObject.AddComponent<CanvasGroup>();
			var dropdown = Make<SpellSelection>("SpellSelection1", Inv.transform);
			Set(dropdown, "spellImage", slotImage);
			Set(dropdown, "spellSelectionPrefab", listing);

			var fire = Child("FireSpell", Holder);
			Make<SpriteRenderer>("Sprite", fire.transform);
			var spell = fire.AddComponent<FireSpell>();
			// The flame is an Entity named "Fire"; the spell fact counts spawned flames by that
			// name prefix.
			var flame = Child("Fire", Holder).AddComponent<Entity>();
			Make<Light>("Light", Make<SpriteRenderer>("Graphics", flame.transform).transform);
			Set(spell, "_fire", flame);
			// Each fire sprite array holds a single null Sprite.
			foreach (string sprites in new[] { "_midSectionFireSprites", "_midSectionFireDecay1Sprites", "_midSectionFireDecay2Sprites", "_midSectionFireDecay3Sprites", "_headFireSprites" })
				Set(spell, sprites, new Sprite[1]);
			Set(spell, "_fireParticles", Make<ParticleSystem>("FireParticles", Holder));
			Set(spell, "manaCost", 10f);
			Set(spell, "_useAnimation", false);
			Set(spell, "_animationLength", 0.3f);
			ItemDatabase.GetItemData(305).useItem = spell;
			// One Step lets the new objects wake before the fact uses the dropdown.
			StandIn.Step();
			return dropdown;
		}

		// choose spells and cast the fire line
		[Fact]
		public void TheLearnedSpellIsChosenFromTheDropdownAndCastsALineOfFlamesThatBurnOut()
		{
			var dropdown = SpellsUI();
			// Learning node "Combat1a" makes the spell hint show; one Step later the Wire-made
			// tooltip is active.
			GameSave.CurrentCharacter.Professions[ProfessionType.Combat].SetNode("Combat1a", true);
			StandIn.Step();
			var hint = GameObject.Find("tooltip");
			Assert.True(hint.activeSelf);
			var slotImage = Inv.GetComponentsInChildren<ItemImage>().First(i => i.name == "spell1Image");
			// Hovering the slot opens the dropdown, and 40 frames let it build its six listings.
			slotImage.OnPointerEnter(new UnityEngine.EventSystems.PointerEventData());
			StandIn.RunFrames(40);
			var listings = dropdown.GetComponentsInChildren<ItemImage>();
			Assert.Equal(6, listings.Length);
			// Only the first listing is fully opaque; the other five are dimmed to 0.4.
			Assert.Equal(new[] { 1f, 0.4f, 0.4f, 0.4f, 0.4f, 0.4f }, listings.Select(l => l.GetComponent<CanvasGroup>().alpha));
			// A dim listing leaves spell slot 1 at 0, while the opaque one sets item 305, marks
			// "LearnedSpell" and hides the hint.
			listings[1].OnPointerDown(new UnityEngine.EventSystems.PointerEventData());
			Assert.Equal(0, Player.Spell1Item);
			listings[0].OnPointerDown(new UnityEngine.EventSystems.PointerEventData());
			Assert.Equal(305, Player.Spell1Item);
			Assert.True(GameSave.Instance.GetProgressBoolCharacter("LearnedSpell"));
			Assert.False(hint.activeSelf);

			StandIn.SetMousePosition(new Vector3(3f, 0f, 0f));
			float mana = Player.Mana;
			int sent = 0;
			Player.spell1Event += (offset, meta) => sent++;
			// Q held for one Step casts spell slot 1.
			StandIn.SetKey(KeyCode.Q, true);
			StandIn.Step();
			StandIn.SetKey(KeyCode.Q, false);
			float cast = Time.time;
			// The mana drop must lie within 9.5–10, around the spell's 10 mana cost.
			Assert.InRange(mana - Player.Mana, 9.5f, 10f);
			Assert.Equal(1, sent); // the cast is sent to the other players
			Func<Entity[]> flames = () => Object.FindObjectsOfType<Entity>().Where(e => e.name.StartsWith("Fire")).ToArray();
			Assert.True(StandIn.RunUntil(() => flames().Length == 16, 2f));
			// 0.3 + 15 × 0.05 = 1.05 s: the 0.3 s animation length, then 15 gaps of 0.05 s between
			// 16 flames, ±0.05 s.
			Assert.InRange(Time.time - cast, 0.3f + 15 * 0.05f - 0.05f, 0.3f + 15 * 0.05f + 0.05f);
			var xs = flames().Select(f => f.transform.position.x).OrderBy(x => x).ToArray();
			// Sixteen flames one unit apart span 15 units in x.
			Assert.Equal(15f, xs.Last() - xs.First(), 3);
			Assert.True(StandIn.RunUntil(() => flames().Length == 0, 5f));
			// All flames must be gone 2.75 s after the last appears: 1.05 + 2.75 = 3.8 s after the
			// cast, ±0.05 s.
			Assert.InRange(Time.time - cast, 0.3f + 15 * 0.05f + 2.75f - 0.05f, 0.3f + 15 * 0.05f + 2.75f + 0.05f);
			NoExceptions();
		}

		[Fact]
		public void AnEnemyWithoutAMeshGeneratorDiesWithLoot()
		{
			// The spawned slime is discarded; the prefab under Holder is altered and copied by
			// hand instead.
			Object.Destroy(SlimeScene(new Vector3(2f, 0f, 0f)).gameObject);
			var prefab = Holder.Find("Slime").gameObject;
			// DestroyImmediate with includeInactive true removes the MeshGenerator at once, so the
			// copy made next has none.
			Object.DestroyImmediate(prefab.GetComponentInChildren<MeshGenerator>(true));
			var slime = Object.Instantiate(prefab, new Vector3(2f, 0f, 0f), Quaternion.identity).GetComponent<EnemyAI>();
			StandIn.Step();
			slime.ReceiveDamage(new DamageInfo { damage = 200, level = 2, damageType = DamageType.Player, sender = Player.transform });
			Assert.Equal(1600, Assert.Single(Object.FindObjectsOfType<Pickup>()).Item.ID());
			Assert.True(StandIn.RunUntil(() => !slime, 1f));
			NoExceptions();
		}

		[Fact]
		public void AnEnemyWithoutAHealthBarStillTakesHitsAndDies()
		{
			EnemyAI slime = SlimeScene(new Vector3(2f, 0f, 0f));
			// Clearing "enemyCanvas" leaves the slime with no health bar reference when it takes
			// the killing hit.
			Set(slime, "enemyCanvas", null);
			slime.ReceiveDamage(new DamageInfo { damage = 200, level = 2, damageType = DamageType.Player, sender = Player.transform });
			Assert.Equal(25f, GameSave.CurrentCharacter.Professions[ProfessionType.Combat].experience);
			Assert.True(StandIn.RunUntil(() => !slime, 1f));
			NoExceptions();
		}
}
}
