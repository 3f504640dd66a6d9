/*
 * Plays Elios's hand-in scene. The player walks in under a zoomed cinematic camera, Elios speaks,
 * quest 7 completes and quest 8 starts. The screen fades to black, Elios is hidden and the routine
 * ends. Complete records the day and spawns a temporary Roza whose dialogue can take the player to
 * Town9. OnDisable destroys Roza if she still exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
	public class TheSunDragonsProtectionCutscene5_EliosTurnin : Cutscene
	{
		[SerializeField] CinematicCamera cinCamera = null;
		[SerializeField] GameObject Elios = null;
		[SerializeField] List<PathDescription> _playerPath = null;

		/// <summary>
		/// This field holds the temporary NPC so that both the scene-change callback and OnDisable
		/// can destroy it.
		/// </summary>
		NPCAI roza;

		public override void Complete()
		{
			base.Complete();

			// Stores the day of completion under "EliosLeftDay".
			GameSave.Instance.SetProgressIntCharacter("EliosLeftDay", DayCycle.Day);

			roza = NPCManager.Instance.InstantiateTemporaryNPC("Roza", new Vector3(116, 87.85802f), "", true);
			roza.FacingDirection = Direction.West;
			roza.OverrideDialogue(new DialogueNode {
				dialogueText = new List<string> { "Are you ready to head back?" },
				responses = new Dictionary<int, Response> {
					{ 1, new Response {
						responseText = delegate {
							return "I'm ready to go.";
						},
						action = () => {
							// The callback runs after the scene change: it faces the player south
							// and removes the temporary Roza.
							ScenePortalManager.Instance.ChangeScene(new Vector2(421.2083f, 312.0143f), "Town9", null, () => {
								Player.Instance.facingDirection = Direction.South;
								NPCManager.Instance.DestroyTemporaryNPC(roza);
							});
						}
					} },
					{ 2, new Response {
						responseText = delegate {
							return "I'd rather stay.";
						},
						action = () => {
							// Staying only closes the dialogue. Roza stays in place, so she can be
							// spoken to again.
							DialogueController.Instance.CancelDialogue();
						}
					} },
				}
			});

			UIHandler.Instance.ShowAllUI(false);
		}

		protected override IEnumerator SceneRoutine()
		{
			UIHandler.Instance.HideAllUI(false, true);

			Elios.SetActive(true);

			Player.Instance.SetFullPath(_playerPath, 5f, delegate {
				Player.Instance.facingDirection = Direction.North;
			});

			// The camera starts at the player's view but with its first spot's zoom set to 11.25.
			cinCamera.cameraSpots[0].location = Player.Instance.CameraController.transform.position;
			cinCamera.cameraSpots[0].zoom = 11.25f;
			cinCamera.gameObject.SetActive(true);
			cinCamera.CameraRoutine();

			yield return new WaitForSeconds(1f);

			DialogueController.Instance.ResetDialogue();
			DialogueController.Instance.SetDefaultBox("");
			DialogueController.Instance.PushDialogue(new DialogueNode {
				dialogueText = new List<string> { "Excellent, XX. I will use this crystal's magic to lay a spell of protection over Sun Haven while I am gone." +
					"[]You protected our forests, and now your service protects Sun Haven itself. These acts are nothing if not noble." +
					"[]Take care of Sun Haven in my absence, XX. I will not be gone long." },
			}, new UnityEngine.Events.UnityAction(Continue));
			yield return WaitForContinue();

			// Continue is passed as the completion callback, so the next wait lasts until quest
			// completion finishes.
			Player.Instance.QuestList.CompleteQuest("TheSunDragonsProtection7Quest", Continue);
			yield return WaitForContinue();

			Player.Instance.QuestList.StartQuest("TheSunDragonsProtection8Quest");

			cinCamera.gameObject.SetActive(false);
			Player.Instance.ResetPlayerCamera(cinCamera.transform.position, 2.5f);

			// Elios is hidden inside the fade callback while the screen is black. The callback's
			// Continue resumes the routine.
			ScenePortalManager.Instance.ScreenFadeInOut(Color.black, 60f, () => {
				Elios.SetActive(false);
				Continue();
			});
			yield return WaitForContinue();


			Complete();
		}

		private void OnDisable()
		{
			// The null-conditional skips cleanup when the NPC manager is already gone, for example
			// during teardown.
			NPCManager.Instance?.DestroyTemporaryNPC(roza);
		}
	}
}
