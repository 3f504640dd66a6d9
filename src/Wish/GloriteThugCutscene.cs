/*
 * Plays a choice scene with three NPCs: it shows the scene's objects, places the player, runs
 * three dialogue lines, then asks a two-option question. The answer is saved as a character
 * progress flag and also kept in a local value that picks the two closing lines. The screen then
 * fades and Complete runs. `assets` is hidden when the component is enabled and again in Complete,
 * so it is visible only while SceneRoutine is running. Every dialogue and the fade pass Continue
 * and are awaited, so the steps run strictly one after another.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    public class GloriteThugCutscene : Cutscene
    {
        [SerializeField] private GameObject assets = null;
        [SerializeField] private PathDescription playerPath = default;
        [SerializeField] private NPCAI nathaniel = null;
        [SerializeField] private NPCAI roza = null;
        [SerializeField] private NPCAI gloriteThug = null;

        private void OnEnable()
        {
            // Keeps the scene objects hidden whenever the component becomes enabled, until
            // SceneRoutine shows them.
            assets.SetActive(false);
        }

        public override void Complete()
        {
            base.Complete();
            assets.SetActive(false);
            UIHandler.Instance.ShowAllUI(false);
        }

        protected override IEnumerator SceneRoutine()
        {
            // Waits one frame before touching the scene objects or the player.
            yield return null;

            assets.SetActive(true);

            Player.Instance.SetPosition(playerPath.location);
            Player.Instance.facingDirection = Direction.West;

            yield return new WaitForSeconds(1f);

            DialogueController.Instance.SetDialogueBustVisuals(gloriteThug.Bust, gloriteThug.NPCName, false);
            DialogueController.Instance.PushDialogue(new DialogueNode {
                dialogueText = new List<string> { "Please, give me another chance. My name is Stephen. Put me to work in your town - I'll do anything!" }
            }, Continue, true);
            yield return WaitForContinue();

            DialogueController.Instance.SetDialogueBustVisuals(roza.Bust, roza.NPCName, false);
            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string> { "We can't have criminals like him walking free in Sun Haven." }
            }, Continue, true);
            yield return WaitForContinue();

            nathaniel.FacingDirection = Direction.East;
            // Nathaniel's bust uses the overload that also takes his bust offset, unlike the other
            // two speakers.
            DialogueController.Instance.SetDialogueBustVisuals(nathaniel.Bust, nathaniel._bustOffset, nathaniel.NPCName, false);
            DialogueController.Instance.PushDialogue(new DialogueNode {
                dialogueText = new List<string> { "XX, did you witness him illegally collecting glorite? What do you think we should do?" }
            }, Continue, true);
            yield return WaitForContinue();

            // Captured by both response actions. Choosing option key 1 saves the flag as true and
            // leaves 0; key 2 saves false and sets 1. If neither action runs, it keeps 0 and the
            // accepting lines play.
            int response = 0;
            DialogueController.Instance.SetDefaultBox("");
            DialogueController.Instance.PushDialogue(new DialogueNode {
                dialogueText = new List<string> { "<i>Will you let Stephen join Sun Haven? (You cannot undo this decision)"},
                responses = new Dictionary<int, Response>() {
                        { 1, new Response { responseText = () => "Everyone deserves a second chance!",
                        action = () => {
                            // The flag is written the moment the option is picked, before the
                            // closing lines play.
                            SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("AcceptGloriteThug", true);
                            response = 0;
                        } 
                        }},
                        { 2, new Response { responseText = () => "I saw him with my own eyes, he's guilty.",
                        action = () => {
                            SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("AcceptGloriteThug", false);
                            response = 1;
                        } 
                        }}
                    }
            }, Continue, true);

            yield return WaitForContinue();

            // Both strings start empty and are filled by the switch below, which covers the only
            // two values the actions assign.
            string dialogue1 = "";
            string dialogue2 = "";

            switch (response)
            {
                case 0:
                    dialogue1 = "I trust XX's judgement. Come with me";
                    dialogue2 = "If you say so...";
                    break;
                case 1:
                    dialogue1 = "Roza, you heard XX. Take him away.";
                    dialogue2 = "With pleasure.";
                    break;
            }

            nathaniel.FacingDirection = Direction.North;
            DialogueController.Instance.SetDialogueBustVisuals(nathaniel.Bust, nathaniel._bustOffset, nathaniel.NPCName, false);
            DialogueController.Instance.PushDialogue(new DialogueNode { dialogueText = new List<string> { dialogue1 } }, Continue, true);
            yield return WaitForContinue();

            DialogueController.Instance.SetDialogueBustVisuals(roza.Bust, roza.NPCName, false);
            DialogueController.Instance.PushDialogue(new DialogueNode { dialogueText = new List<string> { dialogue2 } }, Continue, true);
            yield return WaitForContinue();

            // The fade reports completion through Continue, so Complete, which hides the scene
            // objects, runs only after the fade has finished.
            SingletonBehaviour<ScenePortalManager>.Instance.ScreenFadeInOut(Color.black, 60f, Continue);
            yield return WaitForContinue();

            Complete();
        }
    }
}
