/*
 * Spawns and scripts temporary quest NPCs in the town scene from the player's quest state and the
 * time of day. Initialize places Lucia if the current hour allows, runs each of the three Roza
 * spawn checks, and hides the talking guard once the UnlockTravelingMerchants world flag is set.
 * While the component is enabled, every hour change re-runs Lucia's spawn and despawn checks
 * against her 10 to 14 window. Each spawned NPC gets an overridden dialogue whose accept choice
 * completes one quest, starts the next, and then either begins a cutscene or carries the player to
 * DragonsMeet. OnDisable unsubscribes and destroys the NPCs still referenced.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Wish;

public class SunHavenTownQuestManager : MonoBehaviour, IInitializeOnSceneLoad {
	[SerializeField]
	private QuestAsset journeyToDragonsMeet1;
	[SerializeField]
	private QuestAsset journeyToDragonsMeet2;
	[SerializeField]
	private Cutscene journeyToDragonsMeetCutscene1;

	[SerializeField]
	private GameObject nathanielTalkingGuard;

	private NPCAI lucia;

	/// <summary>
	/// Written by all three Roza spawn methods and by their escort callbacks, so it holds the most
	/// recently spawned Roza, which is the one OnDisable destroys.
	/// </summary>
	private NPCAI roza;

	private NPCAI raimi;

	private NPCAI nathaniel;

	public int Order => 80;

	public void Initialize() {
		// Passes the current hour with minute 0, so the scene-load check is the same check the
		// hour-change handler runs later.
		SpawnLucia(SingletonBehaviour<global::Wish.DayCycle>.Instance.Time.Hour, 0);
		SpawnRozaForSunDragonsProtection4();
		SpawnRozaForSunDragonsProtection6();
		SpawnRozaForSunDragonsProtection8();
		if (!Player.Instance.QuestList.HasQuest("RaimiIntroQuest")) {
			Player.Instance.QuestList.QuestComplete("RaimiIntroQuest");
		}
		if (!Player.Instance.QuestList.HasQuestOrCompletedQuest("PrepareTheEventSquareQuest") && !SingletonBehaviour<GameSave>.Instance.GetProgressBoolWorld("UnlockTravelingMerchants")) {
			SpawnNathaniel(SingletonBehaviour<global::Wish.DayCycle>.Instance.Time.Hour);
		}
		// Hides the guard on load when the world flag is already set.
		if (SingletonBehaviour<GameSave>.Instance.GetProgressBoolWorld("UnlockTravelingMerchants")) {
			nathanielTalkingGuard.gameObject.SetActive(value: false);
		}
	}

	private void OnEnable() {
		// Both handlers run on every hour change; their conditions cannot both be true at once, so
		// at most one of them acts per change.
		DayCycle.OnHourChange = (UnityAction<int, int>)Delegate.Combine(DayCycle.OnHourChange, new UnityAction<int, int>(SpawnLucia));
		DayCycle.OnHourChange = (UnityAction<int, int>)Delegate.Combine(DayCycle.OnHourChange, new UnityAction<int, int>(DespawnLucia));
	}

	private void UnlockTravelingMerchants(string progress, bool unlock) {
		if (unlock && progress.Equals("UnlockTravelingMerchants")) {
			nathanielTalkingGuard.gameObject.SetActive(value: false);
		}
	}

	private void OnDisable() {
		// Removing a freshly created delegate works because delegates to the same method and
		// target compare equal.
		DayCycle.OnHourChange = (UnityAction<int, int>)Delegate.Remove(DayCycle.OnHourChange, new UnityAction<int, int>(SpawnLucia));
		DayCycle.OnHourChange = (UnityAction<int, int>)Delegate.Remove(DayCycle.OnHourChange, new UnityAction<int, int>(DespawnLucia));
		// The null-conditional calls skip the work when the player or NPC manager instance is
		// null.
		Player.Instance?.RemovePauseObject("town");
		// Unity's bool conversion is false for null or destroyed objects, so only NPCs that still
		// exist are handed to DestroyTemporaryNPC.
		if (lucia) {
			SingletonBehaviour<NPCManager>.Instance?.DestroyTemporaryNPC(lucia);
		}
		if (raimi) {
			SingletonBehaviour<NPCManager>.Instance?.DestroyTemporaryNPC(raimi);
		}
		if (nathaniel) {
			SingletonBehaviour<NPCManager>.Instance?.DestroyTemporaryNPC(nathaniel);
		}
		if (roza) {
			SingletonBehaviour<NPCManager>.Instance?.DestroyTemporaryNPC(roza);
		}
	}

	private void SpawnLucia(int hour, int minute) {
		// Lucia appears only when she is not already spawned, the hour is between 10 and 14
		// inclusive, and one more condition holds. Either the first journey quest is held and the
		// current day is at least one past its recorded start day (started on day 5, she appears
		// from day 6), or the second Sun Dragon quest is already held.
		if (!lucia && hour >= 10 && hour <= 14 && (Player.Instance.QuestList.HasQuest(journeyToDragonsMeet1.name) && DayCycle.Day >= Player.Instance.QuestList.GetQuest(journeyToDragonsMeet1.name).GetProgress("start") + 1f || Player.Instance.QuestList.HasQuest("TheSunDragonsProtection2Quest"))) {
			lucia = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Lucia", new Vector3(423.2083f, 315.0143f, 0f));
			// Marks the journey quest as ready to turn in on Lucia and replaces her dialogue with
			// a two-choice prompt keyed 1 and 2.
			lucia.QuestReadyToTurnIn(journeyToDragonsMeet1.name);
			// The first response text embeds a TextMeshPro sprite tag that draws from the
			// quest_assets sprite asset.
			lucia.OverrideDialogue(new DialogueNode
			{
				dialogueText = new List<string> { "Are you ready to go?" },
				responses = new Dictionary<int, Response>
				{
					{
						1,
						new Response
						{
							responseText = () => "<sprite=\"quest_assets\" index=0> Lets go!",
							action = delegate
							{
								// Accepting completes the first Sun Dragon quest and starts the
								// second before the cutscene begins.
								Player.Instance.QuestList.CompleteQuest("TheSunDragonsProtection1Quest");
								Player.Instance.QuestList.StartQuest("TheSunDragonsProtection2Quest");
								journeyToDragonsMeetCutscene1.Begin();
							}
						}
					},
					{
						2,
						new Response
						{
							responseText = () => "No, I haven't prepared yet.",
							action = delegate
							{
								// Declining only closes the dialogue and leaves every quest as it
								// was.
								DialogueController.Instance.CancelDialogue();
							}
						}
					}
				}
			});
		}
	}

	/// <summary>
	/// Spawns Roza at the town escort point while the player holds the fourth or fifth Sun Dragon
	/// quest, and gives her an escort prompt.
	/// </summary>
	public void SpawnRozaForSunDragonsProtection4() {
		if (Player.Instance.QuestList.HasQuest("TheSunDragonsProtection4Quest") || Player.Instance.QuestList.HasQuest("TheSunDragonsProtection5Quest")) {
			roza = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Roza", new Vector3(386.625f, 393.8585f, 0f));
			DialogueNode dialogue = new DialogueNode
			{
				dialogueText = new List<string> { "Hey there, farmer. Are you headed to Dragon's Meet?" },
				responses = new Dictionary<int, Response>
				{
					{
						1,
						new Response
						{
							responseText = () => "<sprite=\"quest_assets\" index=0> I need an escort to Dragon's Meet.",
							action = delegate
							{
								// Accepting hands in the fourth quest, starts the fifth and sends
								// the player to DragonsMeet.
								Player.Instance.QuestList.CompleteQuest("TheSunDragonsProtection4Quest");
								Player.Instance.QuestList.StartQuest("TheSunDragonsProtection5Quest");
								// The callbacks given to ChangeScene show Roza's arrival line and
								// spawn a fresh Roza at x 116, two units east of the player's
								// arrival point at x 114, with the two facing each other.
								SingletonBehaviour<ScenePortalManager>.Instance.ChangeScene(new Vector3(114f, 87.85802f, 0f), "DragonsMeet", delegate
								{
									DialogueController.Instance.SetDefaultBox("");
									DialogueController.Instance.PushDialogue(new DialogueNode
									{
										dialogueText = new List<string> { "Well, here we are. Are you going to talk to the Sun Dragon? Or did you make me come all the way up here for no reason?" }
									}, null, true, false);
								}, null, delegate
								{
									roza = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Roza", new Vector3(116f, 87.85802f, 0f));
									// Tags the new Roza with DragonsMeet, the scene the player was
									// just sent to.
									roza.Scene = "DragonsMeet";
									Player.Instance.facingDirection = Direction.East;
									roza.FacingDirection = Direction.West;
									roza.watchingPlayer = true;
								});
							}
						}
					},
					{
						2,
						new Response
						{
							responseText = () => "No, I haven't prepared yet.",
							action = delegate
							{
								DialogueController.Instance.CancelDialogue();
							}
						}
					}
				}
			};
			roza.QuestReadyToTurnIn("TheSunDragonsProtection4Quest");
			roza.OverrideDialogue(dialogue);
		}
	}

	/// <summary>
	/// Follows the same escort flow as the fourth-quest version. It spawns when
	/// HasQuestAndCompletedQuest holds for the sixth quest or the seventh quest is held, and it
	/// moves the player from the sixth quest to the seventh.
	/// </summary>
	public void SpawnRozaForSunDragonsProtection6() {
		if (Player.Instance.QuestList.HasQuestAndCompletedQuest("TheSunDragonsProtection6Quest") || Player.Instance.QuestList.HasQuest("TheSunDragonsProtection7Quest")) {
			roza = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Roza", new Vector3(386.625f, 393.8585f, 0f));
			DialogueNode dialogue = new DialogueNode
			{
				dialogueText = new List<string> { "Hey there, farmer. Are you headed to Dragon's Meet?" },
				responses = new Dictionary<int, Response>
				{
					{
						1,
						new Response
						{
							responseText = () => "<sprite=\"quest_assets\" index=0> I need an escort to Dragon's Meet.",
							action = delegate
							{
								Player.Instance.QuestList.CompleteQuest("TheSunDragonsProtection6Quest");
								Player.Instance.QuestList.StartQuest("TheSunDragonsProtection7Quest");
								SingletonBehaviour<ScenePortalManager>.Instance.ChangeScene(new Vector3(114f, 87.85802f, 0f), "DragonsMeet", delegate
								{
									DialogueController.Instance.SetDefaultBox("");
									DialogueController.Instance.PushDialogue(new DialogueNode
									{
										dialogueText = new List<string> { "Well, here we are. Are you going to talk to the Sun Dragon? Or did you make me come all the way up here for no reason?" }
									}, null, true, false);
								}, null, delegate
								{
									roza = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Roza", new Vector3(116f, 87.85802f, 0f));
									roza.Scene = "DragonsMeet";
									Player.Instance.facingDirection = Direction.East;
									roza.FacingDirection = Direction.West;
									roza.watchingPlayer = true;
								});
							}
						}
					},
					{
						2,
						new Response
						{
							responseText = () => "No, I haven't prepared yet.",
							action = delegate
							{
								DialogueController.Instance.CancelDialogue();
							}
						}
					}
				}
			};
			roza.QuestReadyToTurnIn("TheSunDragonsProtection6Quest");
			roza.OverrideDialogue(dialogue);
		}
	}

	/// <summary>
	/// This third copy of the escort flow covers the eighth and ninth quests; unlike the other two,
	/// it turns Roza south before overriding her dialogue.
	/// </summary>
	public void SpawnRozaForSunDragonsProtection8() {
		if (Player.Instance.QuestList.HasQuestAndCompletedQuest("TheSunDragonsProtection8Quest") || Player.Instance.QuestList.HasQuest("TheSunDragonsProtection9Quest")) {
			roza = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Roza", new Vector3(386.625f, 393.8585f, 0f));
			DialogueNode dialogue = new DialogueNode
			{
				dialogueText = new List<string> { "Hey there, farmer. Are you headed to Dragon's Meet?" },
				responses = new Dictionary<int, Response>
				{
					{
						1,
						new Response
						{
							responseText = () => "<sprite=\"quest_assets\" index=0> I need an escort to Dragon's Meet.",
							action = delegate
							{
								Player.Instance.QuestList.CompleteQuest("TheSunDragonsProtection8Quest");
								Player.Instance.QuestList.StartQuest("TheSunDragonsProtection9Quest");
								SingletonBehaviour<ScenePortalManager>.Instance.ChangeScene(new Vector3(114f, 87.85802f, 0f), "DragonsMeet", delegate
								{
									DialogueController.Instance.SetDefaultBox("");
									DialogueController.Instance.PushDialogue(new DialogueNode
									{
										dialogueText = new List<string> { "Well, here we are. Are you going to talk to the Sun Dragon? Or did you make me come all the way up here for no reason?" }
									}, null, true, false);
								}, null, delegate
								{
									roza = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Roza", new Vector3(116f, 87.85802f, 0f));
									roza.Scene = "DragonsMeet";
									Player.Instance.facingDirection = Direction.East;
									roza.FacingDirection = Direction.West;
									roza.watchingPlayer = true;
								});
							}
						}
					},
					{
						2,
						new Response
						{
							responseText = () => "No, I haven't prepared yet.",
							action = delegate
							{
								DialogueController.Instance.CancelDialogue();
							}
						}
					}
				}
			};
			roza.QuestReadyToTurnIn("TheSunDragonsProtection8Quest");
			roza.FacingDirection = Direction.South;
			roza.OverrideDialogue(dialogue);
		}
	}

	private void DespawnLucia(int hour, int minute) {
		// Removes Lucia once the hour leaves the 10 to 14 window: at hour 15 she is destroyed, at
		// hour 14 she stays.
		if (lucia && (hour < 10 || hour > 14)) {
			SingletonBehaviour<NPCManager>.Instance.DestroyTemporaryNPC(lucia);
		}
	}

	private void SpawnRaimi(int hour) {
		if (Player.Instance.QuestList.HasQuestOrCompletedQuest("RaimiIntroQuest")) {
			return;
		}
		if (raimi) {
			return;
		}
		raimi = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Raimi", new Vector3(418f, 356.8532f, 0f));
		DialogueNode dialogue = new DialogueNode
		{
			dialogueText = new List<string>
			{
				"You've got that look in your eye - you're an adventurer, aren't you? You can help me, then.", "I want to see how skilled you are. I know a spot with some real monsters. If you slay them all on your own, you'll get some well-earned loot and my respect as a fighter!"
			},
			responses = new Dictionary<int, Response>
			{
				{
					1,
					new Response
					{
						responseText = () => "<sprite=\"quest_assets\" index=0> Sure thing!",
						action = delegate
						{
							if (SingletonBehaviour<GameSave>.Instance.GetProgressBoolCharacter("ObtainedWeapon")) {
								DialogueController.Instance.PushDialogue(new DialogueNode
								{
									dialogueText = new List<string> { "I'm in!" }
								}, delegate
								{
									Player.Instance.QuestList.StartQuest(SingletonBehaviour<QuestManager>.Instance.GetQuest("RaimiIntroQuest"));
									SingletonBehaviour<ScenePortalManager>.Instance.ChangeScene(new Vector2(57.70834f, 57.98276f), "Wilderness1", null, delegate
									{
										Player.Instance.facingDirection = Direction.East;
									});
								}, true, true);
								return;
							}
							DialogueController.Instance.PushDialogue(new DialogueNode
							{
								dialogueText = new List<string> { "Whoa, you need a weapon! Come back when you've armed yourself." }
							}, null, true, true);
						}
					}
				},
				{
					2,
					new Response
					{
						responseText = () => "I don't know, I'm pretty busy..."
					}
				}
			}
		};
		raimi.OverrideDialogue(dialogue);
	}

	private void SpawnNathaniel(int hour) {
		if (!nathaniel) {
			_ = DayCycle.Day;
		}
	}
}
