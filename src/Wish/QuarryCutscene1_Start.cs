/*
 * Opens a two-part quarry scene. It blocks the area with a barrier, spawns a temporary Solon,
 * moves the player in front of him and asks for help clearing fallen rocks. It then leaves
 * WithinMultipartCutscene set for the ending cutscene. Rock breaks are counted from Start onward,
 * and the progress flag BrokeQuarryRocks turns true once the count reaches the number of rocks in
 * the list. The routine clears that flag when it starts, and any later break that keeps the count
 * at or above the list size sets it back to true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    public class QuarryCutscene1_Start : Cutscene
    {
        [SerializeField] private PathDescription solonLocation;
        [SerializeField] private GameObject barrier;
        [SerializeField] private List<Rock> rocks;
        /// <summary>
        /// Shared by every rock's handler. It only grows, and it counts break events rather than
        /// distinct rocks, so one rock raising the event twice counts twice.
        /// </summary>
        private int rockBreakCount;
        [SerializeField] private TextAsset solonOneLiner;

        protected void Start()
        {
            foreach(Rock rock in rocks)
            {
                rock.onRockBreak += () => 
                {
                    rockBreakCount++;
                    // With three rocks, the third break makes the count 3, and 3 >= 3 sets the
                    // flag; any further break sets it again.
                    if (rockBreakCount >= rocks.Count)
                    {
                        SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("BrokeQuarryRocks", true);
                    }
                };
            }
            // The barrier stays off until the cutscene raises it behind the fade.
            barrier.SetActive(false);
        }

        public override void Complete()
        {
            base.Complete();
            UIHandler.Instance.ShowAllUI(false);
        }

        protected override IEnumerator SceneRoutine()
        {
            ScenePortalManager.Instance.ScreenFadeInOut(Color.black, 60, Continue);
            SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("BrokeQuarryRocks", false);
            WithinMultipartCutscene = true;

            yield return WaitForContinue();
            barrier.SetActive(true);
            foreach(var rock in rocks)
            {
                rock.GetPosition();
            }

            NPCAI solon = NPCManager.Instance.InstantiateTemporaryNPC("Solon", solonLocation.location);
            solon.FacingDirection = Direction.South;
            solon.watchingPlayer = true;
            solon._currentCycle = solonOneLiner;
            solon.GetDialogueTree();
            // The player stands two units below Solon and faces north, so the two face each other.
            Player.Instance.SetPosition(solonLocation.location + new Vector2(0, -2));
            Player.Instance.facingDirection = Direction.North;
            yield return new WaitForSeconds(1f);
            DialogueController.Instance.SetDialogueBustVisuals(solon.Bust, solon.NPCName);
            // Only a player without enough of item 3100 gets the longer line, and receives one of
            // it when that dialogue's callback runs, just before Continue.
            if (Player.Instance.Inventory.HasEnough(3100))
            {
                DialogueController.Instance.PushDialogue(new DialogueNode
                {
                    dialogueText = new List<string>
                    {
                        "Aw heck, another rockslide. Hey, you've got great timing - help me clear these rocks, will you?"
                    }
                }, 
                    () => Continue()
                );
            }
            else
            {
                DialogueController.Instance.PushDialogue(new DialogueNode
                {
                    dialogueText = new List<string>
                    {
                        "Aw heck, another rockslide. Hey, you've got great timing - help me clear these rocks, will you? []What, you don't have a pickaxe on you? All right, take this one."
                    }
                }, 
                    () => { Player.Instance.Inventory.AddItem(3100, 1); Continue(); }
                );
            }
            yield return WaitForContinue();

            DialogueController.Instance.PushDialogue(new DialogueNode
                {
                    dialogueText = new List<string>
                    {
                        "Well? You just going to stand there all day or are you helping out? Come on, give me a hand breaking these rocks."
                    }
                }, 
                    () => Continue(), true
                );
            yield return WaitForContinue();
            SingletonBehaviour<HelpNotification>.Instance.SendNotification("Help Solon break the fallen rocks", HelpNotification.BreakQuarryRocks);
            Complete();
        }
    }
}
