/*
 * Closes the barracks training. It clears the crossbow objective, respawns Roza with interaction
 * off, takes back items 201 and 4000, and opens the quest-rewards popup with those two as a choice
 * plus two guaranteed stacks. SceneRoutine waits in turn on the fade, the dialogue and the popup's
 * accept callback, then starts a final fade whose callback is Complete. Complete destroys the
 * temporary NPC, asks SunHavenTownQuestManager to spawn Roza for three quest stages, lowers the
 * barrier and clears WithinMultipartCutscene. OnDisable also clears that flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    public class BarracksIntro4_End : Cutscene
    {
        [SerializeField] private List<PathDescription> nathanielPath;
        [SerializeField] private GameObject barrier;

        /// <summary>
        /// Clears the flag even when the object is disabled before Complete runs.
        /// </summary>
        private void OnDisable() {
            WithinMultipartCutscene = false;
        }

        public override void Complete() {
            base.Complete();
            // Destroys the temporary NPC spawned by the routine before the quest manager spawns
            // its own Roza instances.
            SingletonBehaviour<NPCManager>.Instance.DestroyTemporaryNPC("Roza");
            // FindObjectOfType is called once for each spawn call and needs a
            // SunHavenTownQuestManager in the loaded scene.
            FindObjectOfType<SunHavenTownQuestManager>().SpawnRozaForSunDragonsProtection4();
            FindObjectOfType<SunHavenTownQuestManager>().SpawnRozaForSunDragonsProtection6();
            FindObjectOfType<SunHavenTownQuestManager>().SpawnRozaForSunDragonsProtection8();
            // Only this final step turns the barrier off, while all four routines turn it on.
            barrier.SetActive(false);
            UIHandler.Instance.ShowAllUI(false);
            WithinMultipartCutscene = false;
        }

        protected override IEnumerator SceneRoutine() {
            SingletonBehaviour<HelpNotification>.Instance.DisableNotification(HelpNotification.HitDummyCrossbow);
            barrier.SetActive(true);
            SingletonBehaviour<ScenePortalManager>.Instance.ScreenFadeInOut(Color.black, 60, Continue, null);
            yield return WaitForContinue();

            NPCAI nathaniel = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Roza", nathanielPath[0].location, "", true);
            nathaniel.FacingDirection = Direction.South;
            // Unlike the earlier steps, the NPC is not interactable and gets no override dialogue.
            nathaniel.canInteract = false;

            Player.Instance.SetPosition(nathanielPath[0].location + new Vector2(0, -2));
            Player.Instance.facingDirection = Direction.North;
            yield return new WaitForSeconds(1);

            DialogueController.Instance.SetDefaultBox("Roza");
            DialogueController.Instance.PushDialogue(new DialogueNode { dialogueText = new List<string> {
                "Beautiful work, farmer. It's good to know that some of our citizens can handle themselves in a scrap. Go ahead and keep one of those weapons - but only one!" } }, () => {
                    Continue();
                }, true, false);
            // Both items are removed right after the dialogue is pushed, while it is still on
            // screen. They come back as the two choice rewards below, so the player ends up
            // holding one of them.
            Player.Instance.Inventory.RemoveItem(201, 1, 0);
            Player.Instance.Inventory.RemoveItem(4000, 1, 0);
            yield return WaitForContinue();

            // Opening the popup adds the "QuestRewards" pause object; SetRewards then fills the
            // slots and stores Continue as the accept callback.
            SingletonBehaviour<QuestRewards>.Instance.EnableRewardsPopup();
            SingletonBehaviour<QuestRewards>.Instance.SetRewards(new List<ItemInfo>() {
                new ItemInfo() {
                    item = ItemDatabase.GetItemData(4000)
                },
                new ItemInfo() {
                    item = ItemDatabase.GetItemData(201)
                },
            },
            new List<ItemInfo>() {
                new ItemInfo() {
                    // The guaranteed rewards are item 60000 ×100 and item 60003 ×15; the two
                    // choice entries above keep ItemInfo's default amount of 1.
                    item = ItemDatabase.GetItemData(60000),
                    amount = 100
                },
                new ItemInfo() {
                    item = ItemDatabase.GetItemData(60003),
                    amount = 15
                },
            }, Continue);
            yield return WaitForContinue();

            // Complete is passed as the fade callback instead of Continue, so the teardown runs
            // when the fade calls it, after this routine has ended.
            SingletonBehaviour<ScenePortalManager>.Instance.ScreenFadeInOut(Color.black, 60, Complete, null);
        }
    }
}
