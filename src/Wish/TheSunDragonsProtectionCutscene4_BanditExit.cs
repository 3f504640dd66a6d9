/*
 * Plays the bandits' surrender. One dialogue with two action-free replies comes first. Then a
 * crystal pickup spawns at the first bandit, and every bandit walks the exit path with its damage
 * child and colliders off. A last line plays, and Complete restores the UI and clears the
 * multipart flag left set by the intro cutscene.
 */
using System.Collections;
using System.Collections.Generic;

namespace Wish
{
	public class TheSunDragonsProtectionCutscene4_BanditExit : Cutscene
	{
		[UnityEngine.SerializeField] List<NPCAI> bandits = null;

		public override void Complete()
		{
			base.Complete();
			UIHandler.Instance.ShowAllUI(false);
			// This is where WithinMultipartCutscene is cleared after the intro's Complete left it
			// on.
			Cutscene.WithinMultipartCutscene = false;
		}

		protected override IEnumerator SceneRoutine()
		{
			UIHandler.Instance.HideAllUI(false, true);

			DialogueController.Instance.ResetDialogue();
			DialogueController.Instance.SetDefaultBox("");
			DialogueController.Instance.PushDialogue(new DialogueNode {
				dialogueText = new List<string> { "Okay, okay! I'll put the crystals back, just let me go." },
				responses = new Dictionary<int, Response> {
					{ 1, new Response {
						responseText = delegate {
							return "Get out of here.";
						},
					} },
					{ 2, new Response {
						responseText = delegate {
							return "Consider yourself lucky.";
						},
					} },
				}
			}, new UnityEngine.Events.UnityAction(Continue), false);
			yield return WaitForContinue();

			// Unlike the intro's bribe path, reaching this pickup sets only the collected flag.
			Pickup pickup = Pickup.Spawn(bandits[0].transform.position.x, bandits[0].transform.position.y, bandits[0].transform.position.z, 21006, 1, false);
			pickup.OnReachedPlayer += delegate {
				GameSave.Instance.SetProgressBoolCharacter("CollectedGloriteCrystal", true);
			};

			foreach (var bandit in bandits)
			{
				// The path starts at each bandit's own position, then goes through (157.5, 108) to
				// (174.5, 108).
				bandit.SetFullPath(new List<PathDescription>{ new PathDescription { location = bandit.transform.position },
				new PathDescription { location = new UnityEngine.Vector2(157.5f, 108), },
				new PathDescription { location = new UnityEngine.Vector2(174.5f, 108), } });
				bandit.transform.Find("Damage").gameObject.SetActive(false);

				foreach (var collider in bandit.GetComponents<UnityEngine.Collider2D>())
					collider.enabled = false;
			}

			DialogueController.Instance.PushDialogue(new DialogueNode {
				dialogueText = new List<string> { "*GULP* I'm going, I'm going!" },
			}, new UnityEngine.Events.UnityAction(Continue), false);
			yield return WaitForContinue();

			Complete();
		}
	}
}
