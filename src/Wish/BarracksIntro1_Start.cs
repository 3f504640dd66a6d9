/*
 * Runs the first barracks training step. After a black screen fade it spawns a temporary NPC named
 * Roza, places the player facing her, and plays a dialogue that hands over item 4000. It then
 * resets the dummy-hit progress and posts the first help objective. SceneRoutine is a coroutine
 * that stops at each WaitForContinue until a callback from the fade or the dialogue calls
 * Continue. It sets WithinMultipartCutscene to true, and BarracksIntro4_End clears it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    public class BarracksIntro1_Start : Cutscene
    {
        [SerializeField] private List<PathDescription> nathanielPath;
        [SerializeField] private GameObject barrier;

        /// <summary>
        /// Runs the base completion, then calls ShowAllUI with false; SceneRoutine calls this as
        /// its last step.
        /// </summary>
        public override void Complete() {
            base.Complete();
            UIHandler.Instance.ShowAllUI(false);
        }

        protected override IEnumerator SceneRoutine() {
            SingletonBehaviour<ScenePortalManager>.Instance.ScreenFadeInOut(Color.black, 60, Continue, null);
            barrier.SetActive(true);
            // Resumes only once the fade calls Continue, so the NPC and the player are moved only
            // after that point of the fade.
            yield return WaitForContinue();
            WithinMultipartCutscene = true;
            // nathanielPath must hold at least one entry, since its first location is where the
            // NPC spawns and where the player is placed.
            NPCAI nathaniel = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Roza", nathanielPath[0].location, "", true);
            nathaniel.FacingDirection = Direction.South;
            nathaniel.canInteract = true;
            nathaniel.OverrideDialogue(new DialogueNode { dialogueText = new List<string> { "Hit the dummy 5 times with your sword." } });

            // Puts the player two units below the NPC, facing north toward her south-facing
            // sprite; with the NPC at (10, 5) the player lands at (10, 3).
            Player.Instance.SetPosition(nathanielPath[0].location + new Vector2(0, -2));
            Player.Instance.facingDirection = Direction.North;
            yield return new WaitForSeconds(1);

            DialogueController.Instance.SetDefaultBox("Roza");
            DialogueController.Instance.PushDialogue(new DialogueNode { dialogueText = new List<string> {
                "Farmer! Do you have a minute?",
                "I'm Roza, secondary command of the Sun Haven Corps. Sun Haven is safe, but monsters live just outside of town. It's my job to make sure you're prepared for that.[]Here, take this sword and step up to the dummy. Give it 5 good whacks so I can see your technique."
            } }, () => {
                // The item is granted in the dialogue's completion callback, so the player gets it
                // only after finishing the lines.
                Player.Instance.Inventory.AddItem(4000, 1, true);
                Continue();
            }, true, false);
            yield return WaitForContinue();
            // Zeroes the "HitDummy" counter and clears all three HitDummy flags before the
            // objective is posted, so this step's count starts from zero.
            SingletonBehaviour<GameSave>.Instance.SetProgressIntCharacter("HitDummy", 0);
            SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("HitDummy3Times", false);
            SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("HitDummy3TimesAirborne", false);
            SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("HitDummy5TimesCrossbow", false);
            SingletonBehaviour<HelpNotification>.Instance.SendNotification("Hit the dummy 5 times with your sword.", HelpNotification.HitDummy);
            Complete();
        }
    }
}
