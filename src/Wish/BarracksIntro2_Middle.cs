/*
 * Runs the second barracks training step. It removes the HitDummy help objective, fades, respawns
 * the temporary Roza NPC and places the player as the first step does. After a dialogue it resets
 * the airborne hit counter and posts the jump-attack objective. It grants no item and does not
 * touch WithinMultipartCutscene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    public class BarracksIntro2_Middle : Cutscene
    {
        [SerializeField] private List<PathDescription> nathanielPath;
        [SerializeField] private GameObject barrier;

        public override void Complete() {
            base.Complete();
            UIHandler.Instance.ShowAllUI(false);
        }

        protected override IEnumerator SceneRoutine() {
            // Drops the objective that BarracksIntro1_Start posted under the HitDummy ID; if none
            // is registered the call does nothing.
            SingletonBehaviour<HelpNotification>.Instance.DisableNotification(HelpNotification.HitDummy);
            barrier.SetActive(true);
            SingletonBehaviour<ScenePortalManager>.Instance.ScreenFadeInOut(Color.black, 60, Continue, null);
            // Waits for the fade's Continue callback before spawning anything.
            yield return WaitForContinue();

            NPCAI nathaniel = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Roza", nathanielPath[0].location, "", true);
            nathaniel.FacingDirection = Direction.South;
            nathaniel.canInteract = true;
            nathaniel.OverrideDialogue(new DialogueNode { dialogueText = new List<string> { "Hit the dummy 3 times while jumping." } });

            // Uses the same placement as the first step: two units south of the NPC's spawn point,
            // facing her.
            Player.Instance.SetPosition(nathanielPath[0].location + new Vector2(0, -2));
            Player.Instance.facingDirection = Direction.North;
            yield return new WaitForSeconds(1);

            DialogueController.Instance.SetDefaultBox("Roza");
            // The dialogue's callback only calls Continue, so the routine resumes when the player
            // finishes the line.
            DialogueController.Instance.PushDialogue(new DialogueNode { dialogueText = new List<string> {
                "Hey, not bad! It's not all about strength, though. Speed and agility can be just as important. Try landing 3 jump attacks for me." } }, () => {
                    Continue();
                }, true, false);
            yield return WaitForContinue();
            // Resets the "HitDummyAirborne" counter to 0 and clears the same three flags as the
            // other steps, then posts the objective under the HitDummyAirborne ID, which
            // BarracksIntro3_Crossbow removes.
            SingletonBehaviour<GameSave>.Instance.SetProgressIntCharacter("HitDummyAirborne", 0);
            SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("HitDummy3Times", false);
            SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("HitDummy3TimesAirborne", false);
            SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("HitDummy5TimesCrossbow", false);
            SingletonBehaviour<HelpNotification>.Instance.SendNotification("Hit the dummy 3 times while jumping", HelpNotification.HitDummyAirborne);
            Complete();
        }
    }
}
