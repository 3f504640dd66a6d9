/*
 * Ends the quarry sequence. Behind a fade it raises the barrier, spawns a non-interactive Solon
 * opposite the player, plays his thanks, shows a rewards popup with two item lists, and fades out.
 * Complete then lowers the barrier, clears WithinMultipartCutscene and removes the temporary
 * Solon. OnDisable also clears the flag and the rock help notification, so leaving before
 * completion does not keep them set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    public class QuarryCutscene2_End : Cutscene
    {
        [SerializeField] private PathDescription solonLocation;
        [SerializeField] private GameObject barrier;

        public override void Complete()
        {
            base.Complete();
            UIHandler.Instance.ShowAllUI(false);
            barrier.SetActive(false);
            // Closes the multipart state that QuarryCutscene1_Start opened.
            WithinMultipartCutscene = false;
            SingletonBehaviour<NPCManager>.Instance.DestroyTemporaryNPC("Solon");
        }

        void OnDisable()
        {
            WithinMultipartCutscene = false;
            SingletonBehaviour<HelpNotification>.Instance.DisableNotification(HelpNotification.BreakQuarryRocks);
        }

        protected override IEnumerator SceneRoutine()
        {
            ScenePortalManager.Instance.ScreenFadeInOut(Color.black, 60, Continue);
            // The barrier goes up at once while the fade runs, but Solon appears only after the
            // fade's Continue releases the wait.
            barrier.SetActive(true);
            SingletonBehaviour<HelpNotification>.Instance.DisableNotification(HelpNotification.BreakQuarryRocks);
            yield return WaitForContinue();
            NPCAI solon = NPCManager.Instance.InstantiateTemporaryNPC("Solon", solonLocation.location);
            solon.FacingDirection = Direction.South;
            solon.canInteract = false;
            solon.watchingPlayer = true;
            Player.Instance.SetPosition(solonLocation.location + new Vector2(0, -2));
            Player.Instance.facingDirection = Direction.North;
            yield return new WaitForSeconds(1f);
            DialogueController.Instance.SetDialogueBustVisuals(solon.Bust, solon.NPCName);
            DialogueController.Instance.PushDialogue(new DialogueNode
                {
                    dialogueText = new List<string>
                    {
                        "That will do it! Thanks for the help, farmer.[]Name's Solon. I run the blacksmith here, so swing by if you need any tools or armor."
                    }
                }, 
                    () => Continue()
                );
            yield return WaitForContinue();
            SingletonBehaviour<QuestRewards>.Instance.EnableRewardsPopup();
            // The first list holds four items with no amount set, and the second holds two with
            // amounts 100 and 15. The popup is handed Continue, and the routine waits for it
            // before the final fade.
            SingletonBehaviour<QuestRewards>.Instance.SetRewards(
                new List<ItemInfo>() {new ItemInfo { item = ItemDatabase.GetItemData(3101) }, new ItemInfo { item = ItemDatabase.GetItemData(3301) }, new ItemInfo { item = ItemDatabase.GetItemData(3201) }, new ItemInfo { item = ItemDatabase.GetItemData(3501)}},
                new List<ItemInfo>() {new ItemInfo { item = ItemDatabase.GetItemData(60000), amount = 100 }, new ItemInfo { item = ItemDatabase.GetItemData(60006), amount = 15 } },
                () => Continue()
            );
            yield return WaitForContinue();
            ScenePortalManager.Instance.ScreenFadeInOut(Color.black, 60, Continue);
            yield return WaitForContinue();
            Complete();
        }
    }
}
