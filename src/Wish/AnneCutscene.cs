/*
 * Plays a scripted morning scene: the player walks a set path, a temporary NPC named "Anne" walks
 * in and offers a two-choice dialogue, the player receives items and is charged 200, and then she
 * walks out and is removed. SceneRoutine drives each step in order. At each WaitForContinue it
 * waits until a path or dialogue callback calls Continue, and at the end it calls Complete. The
 * day clock stops at the start of the routine, and Complete turns it back on and sets the
 * "LeftHouseFirstTime" and "TalkedToAnne" progress flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Wish {
	public class AnneCutscene : Cutscene
	{
		/// <summary>
		/// Ends the scene: lets the day clock advance again after SceneRoutine stopped it, calls
		/// ShowAllUI(false), and records both progress flags as true.
		/// </summary>
		public override void Complete()
		{
			base.Complete();
			SingletonBehaviour<DayCycle>.Instance.IncrementTime = true;
			UIHandler.Instance.ShowAllUI(false);
			SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("LeftHouseFirstTime", true);
			SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("TalkedToAnne", true);
		}

		protected override IEnumerator SceneRoutine()
		{
			// Stops the day clock for the whole scene; in this file only Complete turns it back
			// on.
			SingletonBehaviour<DayCycle>.Instance.IncrementTime = false;
			Player.Instance.CameraController.ShakeCamera();
			// The flag is cleared while the scene runs, set back to true after the first dialogue,
			// and set once more in Complete.
			SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("LeftHouseFirstTime", false);
			yield return new WaitForSeconds(0.5f);
			// The player walks _playerPath at speed 5 and then faces south; nothing waits on this
			// callback, so the routine carries on by its own timers.
			Player.Instance.SetFullPath(this._playerPath, 5f, delegate()
			{
				Player.Instance.facingDirection = Direction.South;
			});
			yield return new WaitForSeconds(1.25f);
			this.anneAi = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Anne");
			// Anne is placed on the first point of her entry path before walking it, so
			// _anneEnterPath must hold at least one point.
			this.anneAi.transform.position = this._anneEnterPath[0].location;
			this.anneAi.SetFullPath(this._anneEnterPath, delegate()
			{
				this.anneAi.FacingDirection = Direction.North;
				Continue();
			}, 0f);
			// Resumes once Anne's path callback has turned her north and called Continue.
			yield return WaitForContinue();
			yield return new WaitForSeconds(1f);
			DialogueController.Instance.SetDialogueBustVisuals(this.anneAi.Bust, this.anneAi.NPCName, false);
			// The callback below runs after this dialogue whichever of the two responses is
			// picked, so both answers lead to the same six AddItem calls: one each of five item
			// IDs and fifteen of a sixth.
			DialogueController.Instance.PushDialogue(new DialogueNode
			{
				dialogueText = new List<string>
				{
					"Knock knock! Look at you, up and at 'em already. You're really committed to this farming gig, huh? That's great, really great.[]Say, I can't help but notice that you don't have any tools. You can't have a farm without tools, right?[]Don't worry my friend, I happen to be Sun Haven's most distinguished merchant. I can get you all set up! What do you say?"
				},
				responses = new Dictionary<int, Response>
				{
					{
						1,
						new Response
						{
							responseText = (() => "Okay!")
						}
					},
					{
						2,
						new Response
						{
							responseText = (() => "I guess so?")
						}
					}
				}
			}, delegate()
			{
				Player.Instance.Inventory.AddItem(3000, 1, 0, true);
				Player.Instance.Inventory.AddItem(3200, 1, 0, true);
				Player.Instance.Inventory.AddItem(3500, 1, 0, true);
				Player.Instance.Inventory.AddItem(3300, 1, 0, true);
				Player.Instance.Inventory.AddItem(3100, 1, 0, true);
				Player.Instance.Inventory.AddItem(12000, 15, 0, true);
				Continue();
			}, false, false);
			yield return WaitForContinue();
			SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("LeftHouseFirstTime", true);
			DialogueController.Instance.PushDialogue(new DialogueNode
			{
				dialogueText = new List<string>
				{
					"That's the spirit! Here you go, one beginner's tool set."
				}
			}, new UnityAction(Continue), true, true);
			yield return WaitForContinue();
			// The 200 is taken only after the items were added and the second dialogue has closed.
			Player.Instance.AddMoney(-200, true);
			// Teleports Anne to the start of the leave path, which need not be where the entry
			// path ended.
			this.anneAi.transform.position = this._anneLeavePath[0].location;
			this.anneAi.SetFullPath(this._anneLeavePath, delegate()
			{
				this.anneAi.FacingDirection = Direction.South;
				Continue();
			}, 0f);
			yield return WaitForContinue();
			// Removes the temporary NPC by name, after her leave-path callback has resumed the
			// routine.
			SingletonBehaviour<NPCManager>.Instance.DestroyTemporaryNPC("Anne");
			yield return new WaitForSeconds(1.5f);
			Complete();
			yield break;
		}

		[SerializeField]
		private List<PathDescription> _playerPath;

		[SerializeField]
		private List<PathDescription> _anneEnterPath;

		[SerializeField]
		private List<PathDescription> _anneLeavePath;

		private NPCAI anneAi;
	}
}
