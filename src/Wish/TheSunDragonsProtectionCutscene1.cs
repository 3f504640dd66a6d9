/*
 * Takes the player to the DragonsMeet scene for a talk with the dragon. It saves the current scene
 * and position, hides the UI, offers a two-choice reply and answers it, swaps quest 3 for quest 4,
 * then returns the player to where they stood. The player is invincible from the start until
 * Complete, and each step waits for Continue before the next.
 */
using System.Collections;
using UnityEngine;

namespace Wish
{
    public class TheSunDragonsProtectionCutscene1 : Cutscene
    {
        /// <summary>
        /// Saved at the start so the final scene change can send the player back to the same scene
        /// and spot.
        /// </summary>
        private string currentScene;
        private Vector2 currentPosition;

        public override void Complete()
        {
            base.Complete();
            UIHandler.Instance.ShowAllUI(false);
            // Pairs with the invincibility switched on at the start of the routine.
            Player.Instance.Invincible = false;
        }

        protected override IEnumerator SceneRoutine()
        {
            int response = 0;
            
            UIHandler.Instance.HideAllUI(false, true);
            Player.Instance.Invincible = true;
            Player.Instance.facingDirection = Direction.South;
            currentScene = ScenePortalManager.ActiveSceneName;
            currentPosition = Player.Instance.transform.position;
            yield return new WaitForSeconds(1f);
            DialogueController.Instance.ResetDialogue();

            DialogueController.Instance.SetDefaultBox("");

            DialogueController.Instance.PushDialogue( new DialogueNode()
            {
                dialogueText = new System.Collections.Generic.List<string> { $"Listen to my words, XX...[]" }
            }, Continue );
            yield return WaitForContinue();

            // Hide player graphics in route to cutscene
            SingletonBehaviour<ScenePortalManager>.Instance.ChangeScene( new Vector3(114f, 112.9725f), "DragonsMeet", Continue, null, () =>
            {
                Player.Instance.HideGraphics();
                Player.Instance.SetZoom(2f, false);
            });
            yield return WaitForContinue();

            // The default reply is 0. Choosing response 1 keeps 0 and response 2 sets 1, so only
            // the refusal changes the answer.
            response = 0;
            DialogueController.Instance.SetDefaultBox("");

            DialogueController.Instance.PushDialogue( new DialogueNode()
            {
                dialogueText = new System.Collections.Generic.List<string> { "I can sense your power growing. Your service to Sun Haven has been notable, but today the safety of Sun Haven depends on you." },
                responses = new System.Collections.Generic.Dictionary<int, Response>()
                {
                    { 1, new Response() { responseText = new StringFunction(() => "I'm on my way!"), action = ()=> { response = 0; } } },
                    { 2, new Response() { responseText = new StringFunction(() => "I'm sorry, I can't right now."), action = ()=> { response = 1; } } }
                }
            }, Continue );
            yield return WaitForContinue();

            string responseText = "";
            switch (response)
            {
                case 0:
                    // Both replies lead to the same quest changes; the refusal only changes this
                    // line.
                    responseText = "Farewell, XX.";
                    break;
                case 1:
                    responseText = "XX, Sun Haven needs you. There is no choice in this matter.";
                    break;
            }

            DialogueController.Instance.PushDialogue( new DialogueNode()
            {
                dialogueText = new System.Collections.Generic.List<string> { responseText }
            }, Continue, true);

            // The quest switch runs right after the last line is pushed, before that line's
            // Continue is awaited.
            Player.Instance.QuestList.CompleteQuest("TheSunDragonsProtection3Quest");
            Player.Instance.QuestList.StartQuest("TheSunDragonsProtection4Quest");

            yield return WaitForContinue();

            SingletonBehaviour<ScenePortalManager>.Instance.ChangeScene( currentPosition, currentScene, Continue, null, () =>
            {
                Player.Instance.ShowGraphics();
                // Zoom returns to the settings value, undoing the 2x zoom used in DragonsMeet.
                Player.Instance.SetZoom(Settings.Zoom, false);
            });
            yield return WaitForContinue();

            Complete();
        }
    }
}
