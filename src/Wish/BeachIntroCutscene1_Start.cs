/*
 * Plays the beach introduction in which Peter hands the player a fishing rod and explains how to
 * fish. SceneRoutine hides every other Fish, stops fish spawning and resets the CaughtIntroFish
 * flag. It then steps through a fade and two dialogues; each step ends in a callback that calls
 * Continue, so the routine resumes only after WaitForContinue returns. Start separately hooks the
 * fishing minigame win, so a later catch sets that flag back to true.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Wish;

public class BeachIntroCutscene1_Start : Cutscene {
	[SerializeField]
	private PathDescription peterLocation;

	[SerializeField]
	private GameObject barrier;

	[SerializeField]
	private Fish fish;

	private int rockBreakCount;

	private NPCAI peterAI;

	[SerializeField]
	private TextAsset peterOneLiner;

	protected void Start() {
		FishingRod.winMiniGame = (UnityEngine.Events.UnityAction)Delegate.Combine(FishingRod.winMiniGame, (UnityEngine.Events.UnityAction)delegate {
			SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("CaughtIntroFish", value: true);
		});
	}

	public override void Complete() {
		base.Complete();
		// Brings the interface back once the cutscene has finished.
		UIHandler.Instance.ShowAllUI(fast: false);
	}

	protected override IEnumerator SceneRoutine() {
		BeachIntroCutscene2_End endCutscene = UnityEngine.Object.FindObjectOfType<BeachIntroCutscene2_End>();
		// The Fish found here are stored on the ending cutscene, and all of them except this
		// cutscene's own fish are deactivated; the bool cast skips entries that are already
		// destroyed.
		endCutscene.fishSetDeactive = UnityEngine.Object.FindObjectsOfType<Fish>();
		for (int i = 0; i < endCutscene.fishSetDeactive.Length; i++) {
			if ((bool)endCutscene.fishSetDeactive[i] && endCutscene.fishSetDeactive[i] != fish) {
				endCutscene.fishSetDeactive[i].gameObject.SetActive(value: false);
			}
		}
		WithinMultipartCutscene = true;
		FishSpawnManager.CanSpawnFish = false;
		// The fade's callback is Continue, so Peter and the player are placed only after the
		// WaitForContinue below returns.
		SingletonBehaviour<ScenePortalManager>.Instance.ScreenFadeInOut(Color.black, 60f, Continue);
		barrier.SetActive(value: true);
		SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("CaughtIntroFish", value: false);
		yield return WaitForContinue();
		peterAI = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Peter", peterLocation.location);
		peterAI.FacingDirection = Direction.West;
		peterAI.canInteract = true;
		peterAI.watchingPlayer = true;
		peterAI._currentCycle = peterOneLiner;
        peterAI.GetDialogueTree();
		// The player stands two units west of Peter facing east while Peter faces west, so the two
		// face each other.
		Player.Instance.SetPosition(peterLocation.location + new Vector2(-2f, 0f));
		Player.Instance.facingDirection = Direction.East;
		yield return new WaitForSeconds(1f);
		DialogueController.Instance.SetDialogueBustVisuals(peterAI.Bust, peterAI.NPCName);
		DialogueController.Instance.PushDialogue(new DialogueNode
		{
			dialogueText = new System.Collections.Generic.List<string> { "You must be the new arrival, huh? 'Hoy there, I'm Peter. Did you come here to cast a line? I'd be happy to join![]What's this? You haven't got a rod? Tell you what, I'll let you take one of my old fishing rods if you let me teach you how to use it. Here, give it a try." }
		}, delegate {
			// The rod item is added only when the first dialogue finishes, and only then does
			// Continue let the routine move on to the fishing instructions.
			Player.Instance.Inventory.AddItem(3400, 1);
			Continue();
		}, false, false);
		yield return WaitForContinue();
		peterAI.FacingDirection = Direction.West;
		Player.Instance.facingDirection = Direction.East;
		DialogueController.Instance.PushDialogue(new DialogueNode
		{
			dialogueText = new System.Collections.Generic.List<string> { "First thing you want to do is cast your line. Then when you feel a fish bite, give a strong pull." }
		}, delegate {
			Continue();
		}, true, false);
		yield return WaitForContinue();
		SingletonBehaviour<HelpNotification>.Instance.SendNotification("Use your fishing rod to catch the fish.", HelpNotification.CatchFish);
		SingletonBehaviour<HelpNotification>.Instance.SendNotification("Don't be fooled by small bites, wait until a large bite to real the fish in!", HelpNotification.CatchFishHelp);
		Complete();
	}
}
