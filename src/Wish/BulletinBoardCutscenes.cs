/*
 * Two scripted scenes frame the bulletin board tutorial. The first fades the screen, raises a
 * barrier, spawns a temporary "Lucia" NPC facing the player and, after her dialogue, sets the
 * "OpenedBulletinBoard" progress flag to false and posts a help prompt. The second removes that
 * prompt, stages the same meeting, grants items through a dialogue callback, fades again, and in
 * Complete lowers the barrier and destroys the temporary NPC. Each step pauses on WaitForContinue
 * and resumes only when a fade or dialogue callback calls Continue, so every awaited action must
 * be handed Continue or the routine stalls there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    public class BulletinBoardCutscene1_Start : Cutscene
    {
        [SerializeField] private PathDescription luciaLocation;
        [SerializeField] private GameObject barrier;

        protected override IEnumerator SceneRoutine()
        {
            // The fade gets Continue as its callback; the barrier goes up at once, while the NPC
            // and player staging below waits until the fade calls back.
            SingletonBehaviour<ScenePortalManager>.Instance.ScreenFadeInOut(Color.black, 60, Continue);
            barrier.SetActive(true);
            yield return WaitForContinue();

            // Lucia stands at the path location facing south and the player is placed two units
            // below facing north, so the two face each other; interaction is switched off for the
            // length of the scene.
            var luciaNpc = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Lucia", luciaLocation.location);
            luciaNpc.FacingDirection = Direction.South;
            luciaNpc.canInteract = false;
            Player.Instance.SetPosition(luciaLocation.location + new Vector2(0, -2f));
            Player.Instance.facingDirection = Direction.North;
            yield return new WaitForSeconds(1f);

            DialogueController.Instance.SetDialogueBustVisuals(luciaNpc.Bust, luciaNpc.NPCName);
            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string>
                {
                    "Hey XX, come here for a sec!",
                    "XX, I'm sure you're busy getting to know the town but I wanted to introduce you to Sun Haven's bulletin board.[]This board is where neighbors come together to help each other. This is where the community really shines![]Oh, and there's two new postings up right now. Why don't you take a look?"
                }
            }, () =>
            {
                Continue();
            });
            yield return WaitForContinue();

            // The help notification posted here is keyed by HelpNotification.OpenBulletinBoard,
            // and the second cutscene disables it by that same key when it starts.
            SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("OpenedBulletinBoard", false);
            SingletonBehaviour<HelpNotification>.Instance.SendNotification("Open the bulletin board and accept the two tasks.", HelpNotification.OpenBulletinBoard);
            Complete();
        }

        /// <summary>
        /// Lucia and the barrier are left in place here; only the second cutscene's Complete
        /// deactivates the barrier and destroys the temporary NPC.
        /// </summary>
        public override void Complete()
        {
            base.Complete();
            UIHandler.Instance.ShowAllUI(false);
        }
    }

    public class BulletinBoardCutscene2_End : Cutscene
    {
        [SerializeField] private PathDescription luciaLocation;
        [SerializeField] private GameObject barrier;

        protected override IEnumerator SceneRoutine()
        {
            // Clears the prompt the first cutscene posted before the meeting is staged again.
            SingletonBehaviour<HelpNotification>.Instance.DisableNotification(HelpNotification.OpenBulletinBoard);

            SingletonBehaviour<ScenePortalManager>.Instance.ScreenFadeInOut(Color.black, 60, Continue);
            barrier.SetActive(true);
            yield return WaitForContinue();

            var luciaNpc = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Lucia", luciaLocation.location);
            luciaNpc.FacingDirection = Direction.South;
            luciaNpc.canInteract = false;
            Player.Instance.SetPosition(luciaLocation.location + new Vector2(0, -2f));
            Player.Instance.facingDirection = Direction.North;
            yield return new WaitForSeconds(1f);

            DialogueController.Instance.SetDialogueBustVisuals(luciaNpc.Bust, luciaNpc.NPCName);
            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string>
                {
                    "我打算做这些工作来帮助别人，我甚至得到了5个苹果和一颗火宝石。不过我的时间不多了，你介意替我接手吗？",
                }
            }, () =>
            {
                // The items are added inside the callback, so they are granted only once this
                // dialogue has finished and just before the scene moves on.
                Player.Instance.Inventory.AddItem(1110, 1);
                Player.Instance.Inventory.AddItem(3044, 5);
                Continue();
            }, false, false);
            yield return WaitForContinue();

            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string>
                {
                    "我得走了。别忘了经常查看这个公告栏，因为每天都有新的帖子。谢谢XX，祝你好运！",
                }
            }, () =>
            {
                Continue();
            }, true, true);
            yield return WaitForContinue();

            // Complete runs only after this closing fade calls Continue.
            SingletonBehaviour<ScenePortalManager>.Instance.ScreenFadeInOut(Color.black, 60, Continue);
            yield return WaitForContinue();

            Complete();
        }

        public override void Complete()
        {
            base.Complete();
            UIHandler.Instance.ShowAllUI(false);
            // Cleanup for both cutscenes happens here: the barrier raised in each SceneRoutine
            // comes down and the NPC is removed by name.
            barrier.SetActive(false);
            SingletonBehaviour<NPCManager>.Instance.DestroyTemporaryNPC("Lucia");
        }
    }
}
