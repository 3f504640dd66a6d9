/*
 * Walks the player to the DragonsMeet scene with Lucia. It spawns a temporary Lucia, changes
 * scene, and spawns a second Lucia beside the arriving player. Lucia then speaks one line, and
 * Complete restores the UI, records progress and leaves Lucia with a fixed follow-up line.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    public class JourneyToDragonsMeetCutscene1 : Cutscene
    {
        /// <summary>
        /// Replaced after the scene change, so Complete overrides the Lucia placed in DragonsMeet.
        /// </summary>
        private NPCAI luciaAI;
        public override void Complete() {
            base.Complete();
            UIHandler.Instance.ShowAllUI();
            GameSave.Instance.SetProgressBoolCharacter("journeyToDragonsMeetCutscene1", true);
            luciaAI.OverrideDialogue(new DialogueNode{dialogueText = new System.Collections.Generic.List<string>{"Go speak with Elios."}});
        }
        protected override System.Collections.IEnumerator SceneRoutine()
        {
            UIHandler.Instance.HideAllUI(false, true);
            luciaAI = NPCManager.Instance.InstantiateTemporaryNPC("Lucia", new Vector3(421.2083f, 314.0143f, 0f), "", true);
            luciaAI.FacingDirection = Direction.South;
            // One callback resumes the routine. The other faces the player east at x 114 and
            // spawns Lucia 2 units east of them facing west, so they face each other.
            ScenePortalManager.Instance.ChangeScene(new Vector3(114f, 87.85802f, 0f), "DragonsMeet", () => {
                Continue();
            }, null, () => {
                Player.Instance.facingDirection = Direction.East;
                luciaAI = NPCManager.Instance.InstantiateTemporaryNPC("Lucia", new Vector3(116f, 87.85802f, 0f), "", true);
                luciaAI.FacingDirection = Direction.West;
                luciaAI.Scene = "DragonsMeet";
            }, true);
            yield return WaitForContinue();

            // Shows Lucia's portrait and name for the following line; its callback resumes the
            // routine.
            DialogueController.Instance.SetDialogueBustVisuals(luciaAI.Bust, luciaAI.NPCName, false);
            DialogueController.Instance.PushDialogue(new DialogueNode{
                dialogueText = new System.Collections.Generic.List<string>{
                    "This is it, Elios is just ahead. I'm afraid I can't go with you - it has to be entirely your own choice. Good luck, XX! I'll be here when you're done."
                }
            }, () => {
                Continue();
            }, true);
            yield return WaitForContinue();
            Complete();
        }
    }
}
