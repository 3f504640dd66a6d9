/*
 * Plays a short scene in which a temporary NPC named "Lucia" walks her path while the player walks
 * theirs, speaks two lines, and then Complete moves the player into the "Bar" scene facing south,
 * sets the "luciacutscene" flag and destroys Lucia.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Wish {
	public class BarCutscene : Cutscene
	{
		/// <summary>
		/// Reads luciaAI, so it must only run after SceneRoutine has spawned her; any open dialogue
		/// is cancelled before the scene change.
		/// </summary>
		public override void Complete()
		{
			base.Complete();
			DialogueController.Instance.CancelDialogue();
			SingletonBehaviour<ScenePortalManager>.Instance.ChangeScene(new Vector2(175.9167f, 97.81644f), "Bar", null, delegate()
			{
				Player.Instance.facingDirection = Direction.South;
			}, null, true, 1f);
			SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("luciacutscene", true);
			global::UnityEngine.Object.Destroy(this.luciaAI.gameObject);
		}

		protected override IEnumerator SceneRoutine()
		{
			this.luciaAI = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Lucia");
			this.luciaAI.transform.position = this._luciaPath[0].location;
			this.luciaAI.SetFullPath(this._luciaPath, delegate()
			{
				this.luciaAI.FacingDirection = Direction.East;
				Continue();
			}, 0f);
			Player.Instance.SetPosition(this._playerPath[0].location);
			// The player's path has no callback, so only Lucia's arrival resumes the routine,
			// whether or not the player has finished walking.
			Player.Instance.SetFullPath(this._playerPath, 2.5f, null);
			yield return WaitForContinue();
			yield return new WaitForSeconds(1f);
			DialogueController.Instance.SetDialogueBustVisuals(this.luciaAI.Bust, this.luciaAI.NPCName, false);
			DialogueController.Instance.PushDialogue(new DialogueNode
			{
				dialogueText = new List<string>
				{
					"Hello traveler.",
					"I am your guide."
				}
			}, new UnityEngine.Events.UnityAction(Continue), true, false);
			yield return WaitForContinue();
			Complete();
			yield break;
		}

		[SerializeField]
		private List<PathDescription> _playerPath;

		[SerializeField]
		private List<PathDescription> _luciaPath;

		private NPCAI luciaAI;
	}
}
