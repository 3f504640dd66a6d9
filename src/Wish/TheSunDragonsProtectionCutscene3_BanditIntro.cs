/*
 * Sets up and plays the bandit confrontation in which the player talks to, bribes or fights the
 * bandits guarding the crystals. Start first brings the "CollectedGloriteCrystal" flag into line
 * with quest 6 and the inventory. It then either hides the bandits or clears the flags for
 * cutscenes 3 to 5 so they can run again. SceneRoutine sets two static cutscene flags, walks the
 * player in, runs the dialogue loop and ends in one of two ways: the bandits chase the player, or
 * they walk off and drop a pickup. Complete restores the UI but leaves the static flags set. Only
 * OnDisable clears them, and cutscene 4's Complete clears the multipart flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
	public class TheSunDragonsProtectionCutscene3_BanditIntro : Cutscene
	{
		[SerializeField] List<NPCAI> bandits = null;
		[SerializeField] CinematicCamera cinCamera = null;

		[SerializeField] List<PathDescription> _playerPath = null;

		/// <summary>
		/// Resets the static flags that SceneRoutine raises, so leaving the scene mid-cutscene does
		/// not leave them stuck on.
		/// </summary>
		private void OnDisable()
		{
			Cutscene.WithinMultipartCutscene = false;
			Cutscene.InInstancedCustcene = false;
		}

		private void Start()
		{
			// Finishing quest 6 forces the collected flag on.
			if (Player.Instance.QuestList.QuestComplete("TheSunDragonsProtection6Quest"))
			{
				GameSave.Instance.SetProgressBoolCharacter("CollectedGloriteCrystal", true);
			}
			// Item 21006 is the same id the pickup spawns at the end of the routine. Lacking it
			// while quest 6 is held forces the flag off. This check runs after the completion
			// check, so it wins when both apply.
			if (!Player.Instance.Inventory.HasEnough(21006, 1) && Player.Instance.QuestList.HasQuest("TheSunDragonsProtection6Quest"))
			{
				GameSave.Instance.SetProgressBoolCharacter("CollectedGloriteCrystal", false);
			}
			
			if (GameSave.Instance.GetProgressBoolCharacter("CollectedGloriteCrystal"))
			{
				foreach (var bandit in bandits)
					bandit.gameObject.SetActive(false);
			}
			else
			{
				// The crystal is not yet collected, so the three cutscene flags are cleared and
				// the confrontation sequence can play again.
				GameSave.Instance.SetProgressBoolCharacter("TheSunDragonsProtectionCutscene3", false);
				GameSave.Instance.SetProgressBoolCharacter("TheSunDragonsProtectionCutscene4", false);
				GameSave.Instance.SetProgressBoolCharacter("TheSunDragonsProtectionCutscene5", false);
			}
			
			// Every bandit gets the current scene name, hidden ones included.
			foreach (var bandit in bandits)
				bandit.Scene = ScenePortalManager.ActiveSceneName;
		}

		public override void Complete()
		{
			base.Complete();
			UIHandler.Instance.ShowAllUI(false);
		}

		protected override IEnumerator SceneRoutine()
		{
			// These static flags stay set after Complete; only OnDisable clears them.
			WithinMultipartCutscene = true;
			InInstancedCustcene = true;

			int response = 0;

			if(Player.Instance.QuestList.HasQuest("TheSunDragonsProtection6Quest"))
            {
				Player.Instance.QuestList.GetQuest("TheSunDragonsProtection6Quest").SetProgress("investigate", 1f);
			}

			yield return new WaitForSeconds(.2f);

			Player.Instance.SetFullPath(_playerPath, 5f, delegate {
				Player.Instance.facingDirection = Direction.North;
			});

			// The first camera spot starts at the player camera's current position, so the
			// cinematic starts where the view already is.
			cinCamera.cameraSpots[0].location = Player.Instance.CameraController.transform.position;
			cinCamera.gameObject.SetActive(true);
			cinCamera.CameraRoutine();

			yield return new WaitForSeconds(1.4f);

			DialogueController.Instance.ResetDialogue();
			DialogueController.Instance.SetDefaultBox("");
			// None of these three replies has an action, so any choice simply continues and leaves
			// response at 0.
			DialogueController.Instance.PushDialogue(new DialogueNode {
				dialogueText = new List<string> { "Hey, this area is off limits! We're finishing up some private construction work back here, so come back later when we're finished." },
				responses = new Dictionary<int, Response> {
					{ 1, new Response {
						responseText = delegate {
							return "You don't look like construction workers to me.";
						},
					} },
					{ 2, new Response {
						responseText = delegate {
							return "You're a bad liar.";
						},
					} },
					{ 3, new Response {
						responseText = delegate {
							return "I won't let you take all those crystals!";
						},
					} },
				}
			}, new UnityEngine.Events.UnityAction(Continue), false);

			yield return WaitForContinue();

			response = 0;
			bool npcSpeak = false;
			bool aggro = false;
			// The loop repeats only after Reason (response 1). Reason sets npcSpeak, and the next
			// menu offers only keys 2 and 3, so Reason can be picked at most once.
			do
			{
				if (npcSpeak)
				{
					// This is the second menu, shown after Reason. The bribe drops from 1000 to
					// 500 gold.
					DialogueController.Instance.PushDialogue(new DialogueNode {
						dialogueText = new List<string> { "Forget him AND the animals. These crystals are sure to sell big back home, and now they're all mine!" },
						responses = new Dictionary<int, Response> {
							{ 2, new Response {
								responseText = delegate {
									return "(Pay 500 gold) Maybe this will convince you to put the crystals back?";
								},
								action = delegate {
									response = 2;
									// The bribe is taken as a negative AddMoney. The option is
									// enabled only if the coins reached 500 when the node was
									// built.
									Player.Instance.AddMoney(-500);
								},
								enabled = GameSave.Instance.CurrentWorld.coins >= 500,
							} },
							{ 3, new Response {
								responseText = delegate {
									return "(Fight) You asked for it!";
								},
								action = delegate {
									response = 3;
								},
							} },
						}
					}, new UnityEngine.Events.UnityAction(Continue), false);
				}
				else
				{
					DialogueController.Instance.PushDialogue(new DialogueNode {
						dialogueText = new List<string> { "Oh yeah? Whaddya gonna do about it?" },
						responses = new Dictionary<int, Response> {
							{ 1, new Response {
								responseText = delegate {
									return "(Reason) The livelihood of the forest animals depends on those crystals.";
								},
								action = delegate {
									response = 1;
								},
							} },
							{ 2, new Response {
								responseText = delegate {
									return "(Pay 1000 gold) Maybe this will convince you to put the crystals back?";
								},
								action = delegate {
									response = 2;
									Player.Instance.AddMoney(-1000);
								},
								enabled = GameSave.Instance.CurrentWorld.coins >= 1000,
							} },
							{ 3, new Response {
								responseText = delegate {
									return "(Fight) You asked for it!";
								},
								action = delegate {
									response = 3;
								},
							} },
						}
					}, new UnityEngine.Events.UnityAction(Continue), false);
				}
				yield return WaitForContinue();

				// Case 2 (bribe) ends the loop without aggro, so the routine falls to the
				// walk-away branch below.
				switch (response)
				{
					case 2:
						DialogueController.Instance.PushDialogue(new DialogueNode {
							dialogueText = new List<string> { "Well now that you're speaking my language... Maybe I can make an exception this time." },
						}, new UnityEngine.Events.UnityAction(Continue), true);
						yield return WaitForContinue();

						break;
					case 3:
						DialogueController.Instance.PushDialogue(new DialogueNode {
							dialogueText = new List<string> { "You're in for it now, kid!" },
						}, new UnityEngine.Events.UnityAction(Continue), true);
						// Setting aggro here makes the code after the loop turn every bandit on
						// the player.
						aggro = true;
						yield return WaitForContinue();

						break;
					case 1:
						DialogueController.Instance.PushDialogue(new DialogueNode {
							dialogueText = new List<string> { "What's that? The boss never said we was hurtin' animals! I got a bunny back home - I can't be a part of this no more." },
						}, new UnityEngine.Events.UnityAction(Continue));
						npcSpeak = true;

						yield return new WaitForSeconds(1.5f);
						// This assumes at least three bandits. The third one walks from where it
						// stands through (157.5, 108) to (174.5, 108) and deactivates itself at
						// the end. Its "Damage" child is switched off so it cannot hurt the player
						// on the way out.
						bandits[2].CanMove = true;
						bandits[2].SetFullPath(new List<PathDescription>{ new PathDescription { location = bandits[2].transform.position },
						new PathDescription { location = new Vector2(157.5f, 108), },
						new PathDescription { location = new Vector2(174.5f, 108), } },
						delegate {
							bandits[2].Active = false;
						}, 0f);
						bandits[2].transform.Find("Damage").gameObject.SetActive(false);

						yield return new WaitForSeconds(1.5f);

						yield return WaitForContinue();

						break;
				}
			} while (response == 1);

			// The cinematic camera is turned off before the bandits act, in both outcomes.
			cinCamera.gameObject.SetActive(false);

			if (aggro)
			{
				foreach (var bandit in bandits)
				{
					bandit.CanMove = true;
					bandit.SetChaseTarget(Player.Instance.transform);
					bandit.SetAIState(AIState.Chase);
				}
			}
			else
			{
				// On a bribe, the pickup spawns at the first bandit's position. Reaching the
				// player sets the collected flag together with the cutscene 4 flag.
				Pickup pickup = Pickup.Spawn(bandits[0].transform.position.x, bandits[0].transform.position.y, bandits[0].transform.position.z, 21006, 1, false);
				pickup.OnReachedPlayer += delegate {
					GameSave.Instance.SetProgressBoolCharacter("CollectedGloriteCrystal", true);
					GameSave.Instance.SetProgressBoolCharacter("TheSunDragonsProtectionCutscene4", true);
				};

				foreach (var bandit in bandits)
				{
					bandit.CanMove = true;
					// Every bandit follows the same exit path as the third one, including one that
					// may already have left after Reason.
					bandit.SetFullPath(new List<PathDescription>{ new PathDescription { location = bandit.transform.position },
					new PathDescription { location = new Vector2(157.5f, 108), },
					new PathDescription { location = new Vector2(174.5f, 108), } });
					bandit.transform.Find("Damage").gameObject.SetActive(false);

					// All 2D colliders are switched off, so the departing bandits cannot block or
					// touch the player.
					foreach (var collider in bandit.GetComponents<Collider2D>())
						collider.enabled = false;
				}
			}

			Complete();
		}
	}
}
