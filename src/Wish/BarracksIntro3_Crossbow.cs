/*
 * Runs the third barracks training step, using the same fade, spawn and placement sequence as the
 * middle step. Its dialogue callback grants item 201. It then resets the "HitDummyCrossbow"
 * counter and posts the crossbow objective, which BarracksIntro4_End removes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    public class BarracksIntro3_Crossbow : Cutscene
    {
        [SerializeField] private List<PathDescription> nathanielPath;
        [SerializeField] private GameObject barrier;

        public override void Complete() {
            base.Complete();
            UIHandler.Instance.ShowAllUI(false);
        }

        protected override IEnumerator SceneRoutine() {
            // Clears the jump-attack objective posted by BarracksIntro2_Middle; the fade and the
            // barrier are both started before the first wait.
            SingletonBehaviour<HelpNotification>.Instance.DisableNotification(HelpNotification.HitDummyAirborne);
            SingletonBehaviour<ScenePortalManager>.Instance.ScreenFadeInOut(Color.black, 60, Continue, null);
            barrier.SetActive(true);
            yield return WaitForContinue();

            NPCAI nathaniel = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Roza", nathanielPath[0].location, "", true);
            nathaniel.FacingDirection = Direction.South;
            nathaniel.canInteract = true;
            // Sets the dialogue of the interactable NPC to a single line that restates the current
            // task.
            nathaniel.OverrideDialogue(new DialogueNode { dialogueText = new List<string> { "Hit the dummy 5 times with your crossbow." } });

            Player.Instance.SetPosition(nathanielPath[0].location + new Vector2(0, -2));
            Player.Instance.facingDirection = Direction.North;
            yield return new WaitForSeconds(1);

            DialogueController.Instance.SetDefaultBox("Roza");
            DialogueController.Instance.PushDialogue(new DialogueNode { dialogueText = new List<string> {
                "You're a natural with that thing! But I wonder, how good are you at a distance? Try shooting the dummy 5 times with this crossbow." } }, () => {
                    // Item 201 is added before Continue, so it is in the inventory by the time the
                    // objective appears; BarracksIntro4_End later takes it back along with item
                    // 4000.
                    Player.Instance.Inventory.AddItem(201, 1, true);
                    Continue();
                }, true, false);
            yield return WaitForContinue();
            // Follows the same reset pattern as the other steps, here for the "HitDummyCrossbow"
            // counter.
            SingletonBehaviour<GameSave>.Instance.SetProgressIntCharacter("HitDummyCrossbow", 0);
            SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("HitDummy3Times", false);
            SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("HitDummy3TimesAirborne", false);
            SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("HitDummy5TimesCrossbow", false);
            SingletonBehaviour<HelpNotification>.Instance.SendNotification("Hit the dummy 5 times with your crossbow", HelpNotification.HitDummyCrossbow);
            Complete();
        }
    }
}
