/*
 * A cutscene that hides the UI, makes the player invincible, and shows one line of dialogue. It
 * then moves the player to DragonsMeet with graphics hidden and zoom 2, and shows a second
 * message. When that message ends, it starts TheSunDragonsProtection8Quest and returns the player
 * to the scene and position saved at the start. Each stage pauses on WaitForContinue until a
 * dialogue or scene-change callback calls Continue.
 */
using Sirenix.OdinInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Wish
{
    public class TimeOfNeedCutscene1 : Cutscene
    {
        string currentScene;
        Vector2 currentPosition;

        /// <summary>
        /// Undoes the UI hiding and invincibility set at the start of SceneRoutine.
        /// </summary>
        public override void Complete()
        {
            base.Complete();
            UIHandler.Instance.ShowAllUI(false);
            Player.Instance.Invincible = false;
        }

        protected override IEnumerator SceneRoutine()
        {
            //Setup Scene
            UIHandler.Instance.HideAllUI(false, true);
            Player.Instance.Invincible = true;
            Player.Instance.facingDirection = Direction.South;
            // Saved before leaving so that the final ChangeScene can return the player to this
            // exact scene and position.
            currentScene = ScenePortalManager.ActiveSceneName;
            currentPosition = Player.Instance.transform.position;

            yield return new WaitForSeconds(1f);

            DialogueController.Instance.ResetDialogue();
            DialogueController.Instance.SetDefaultBox("");

            DialogueController.Instance.PushDialogue(new DialogueNode()
            {
                dialogueText = new List<string>()
                {
                    "Listen to my words, XX...[]",
                },
            }, Continue);

            yield return WaitForContinue();

            // Continue is passed as the first callback, and the WaitForContinue below waits on it;
            // the last callback hides the player and sets zoom 2 for the DragonsMeet view.
            SingletonBehaviour<ScenePortalManager>.Instance.ChangeScene(new Vector3(114, 112.9725f), "DragonsMeet",
                    () => Continue(), null, () => {
                        Player.Instance.HideGraphics();
                        Player.Instance.SetZoom(2f);
                    }, true);

            yield return WaitForContinue();

            DialogueController.Instance.SetDefaultBox("");
            DialogueController.Instance.PushDialogue(new DialogueNode()
            {
                dialogueText = new List<string>()
                {
                    "XX...[]I have troubling news. Sun Haven's very fate may be at stake. I must see you at once."
                },
            },
            () =>
            {
                // The quest starts only once this message is dismissed, just before the coroutine
                // resumes.
                Player.Instance.QuestList.StartQuest(SingletonBehaviour<QuestManager>.Instance.GetQuest("TheSunDragonsProtection8Quest"));
                Continue();
            });

            yield return WaitForContinue();

            // Returns to the saved scene and position, showing the player again and restoring the
            // zoom from Settings.
            SingletonBehaviour<ScenePortalManager>.Instance.ChangeScene(currentPosition, currentScene,
                    () => Continue(), null, () => {
                        Player.Instance.ShowGraphics();
                        Player.Instance.SetZoom(Settings.Zoom);
                    }, true);

            yield return WaitForContinue();

            Complete();
        }
    }
}
