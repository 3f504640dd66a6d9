/*
 * Scripted arrival scene that sets the clock to evening and stops it, hides the UI, and spawns
 * temporary Lucia and Nathaniel NPCs at the start of their paths. Dialogue lines and walks follow,
 * then a move to the farm scene, a gift item and the player's light. Each step hands Continue as a
 * callback and then yields on WaitForContinue, so the routine advances only when that dialogue,
 * path or scene change finishes. Complete restarts the clock, shows the UI and removes Nathaniel
 * while keeping Lucia. Skip removes Lucia.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace Wish
{
    public class LuciaCutscene : Cutscene
    {
        /// <summary>
        /// Element 0 of each list is read at the start as a spawn position, so every list needs at
        /// least one entry.
        /// </summary>
        [SerializeField] private List<PathDescription> _playerPath;
        [SerializeField] private List<PathDescription> _luciaPath;
        [SerializeField] private List<PathDescription> _nathanielPath;

        /// <summary>
        /// These are assigned only in SceneRoutine, so Complete and Skip depend on the routine
        /// having reached the spawn step.
        /// </summary>
        private NPCAI luciaAI;
        private NPCAI nathanielAI;

        public override void Complete()
        {
            base.Complete();

            // Restarts the clock that SceneRoutine stopped before the dialogue.
            SingletonBehaviour<DayCycle>.Instance.IncrementTime = true;
            UIHandler.Instance.ShowAllUI(false);
            
            // Lucia stays behind in the farm scene watching the player; only Nathaniel is removed.
            luciaAI.watchingPlayer = true;

            SingletonBehaviour<NPCManager>.Instance.DestroyTemporaryNPC(nathanielAI);
        }
        
        protected override void Skip()
        {
            base.Skip();

            SingletonBehaviour<NPCManager>.Instance.DestroyTemporaryNPC(luciaAI);
        }

        protected override IEnumerator SceneRoutine()
        {
            // The date is built at 21:00 with no zone conversion, so the DayCycle shows 21:00
            // regardless of the machine's offset.
            SingletonBehaviour<DayCycle>.Instance.Time = new System.DateTime(1, 2, 1, 21, 0, 0, System.DateTimeKind.Utc);
            SingletonBehaviour<DayCycle>.Instance.IncrementTime = false;

            UIHandler.Instance.HideAllUI(true, true);

            luciaAI = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Lucia");
            nathanielAI = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Nathaniel");

            nathanielAI.transform.position = _nathanielPath[0].location;
            luciaAI.transform.position = _luciaPath[0].location;
            // Both NPCs face east and the player faces west, so they face each other at the start.
            nathanielAI.FacingDirection = Direction.East;
            luciaAI.FacingDirection = Direction.East;
            

            Player.Instance.SetPosition(_playerPath[0].location);
            Player.Instance.facingDirection = Direction.West;

            yield return new WaitForSeconds(1f);
            // The bust is set before every push so the portrait and name match the speaker of that
            // line.
            DialogueController.Instance.SetDialogueBustVisuals(luciaAI.Bust, luciaAI.NPCName);
            // Continue runs when this dialogue closes, which releases the WaitForContinue that
            // follows.
            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string>
                {
                    "There you are! I was beginning to worry. " +
                    "I'm the Archmage of Sun Haven, but I don't care too much for that title - just call me Lucia. Let me " +
                    "be the first to welcome you to Sun Haven![]Wait, the wagon driver already said that? Dang it, that man always " +
                    "gets the first greetings... Well, whatever. Here, meet the captain in charge of the soldier in Sun Haven."
                }
            }, Continue);
            
            yield return WaitForContinue();
            DialogueController.Instance.SetDialogueBustVisuals(nathanielAI.Bust, nathanielAI.NPCName);
            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string>
                {
                    "It's Nathaniel, and I'm glad to meet you. You came at a good time, traveler. Sun Haven's never been safer.[]" +
                    "I mean time of year. It's pretty late in the evening, actually."
                }
            }, Continue);
            
            yield return WaitForContinue();
            DialogueController.Instance.SetDialogueBustVisuals(luciaAI.Bust, luciaAI.NPCName);
            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string>
                {
                    "XX, I want you to come to us if you have any trouble settling in. Just think of us as your North Stars."
                }
            }, Continue);
            
            yield return WaitForContinue();
            DialogueController.Instance.SetDialogueBustVisuals(nathanielAI.Bust, nathanielAI.NPCName);
            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string>
                {
                    "Wait, can there be two North Stars?"
                }
            }, Continue);
            
            yield return WaitForContinue();
            DialogueController.Instance.SetDialogueBustVisuals(luciaAI.Bust, luciaAI.NPCName);
            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string>
                {
                    "In this case, yes. Anyway, XX, follow me to your new home!"
                }
            }, Continue);
            
            yield return WaitForContinue();
            DialogueController.Instance.SetDialogueBustVisuals(nathanielAI.Bust, nathanielAI.NPCName);
            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string>
                {
                    "You can take it from here, Lucia. Nice meeting you, and I'll see you around town, neighbor!"
                }
            }, Continue);
            
            yield return WaitForContinue();
            // The routine does not wait for this walk. It pauses one second and goes on. When
            // Nathaniel arrives, Lucia is turned east.
            nathanielAI.SetFullPath(_nathanielPath, () => luciaAI.FacingDirection = Direction.East);

            yield return new WaitForSeconds(1f);
            DialogueController.Instance.SetDialogueBustVisuals(luciaAI.Bust, luciaAI.NPCName);
            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string>
                {
                    "Shall we?"
                }
            }, Continue);

            yield return WaitForContinue();
            
            // The player starts walking 2.75 seconds after Lucia, so the player trails behind her.
            // The false argument keeps the delay on scaled game time.
            DOVirtual.DelayedCall(2.75f, () =>
            {
               Player.Instance.SetFullPath(_playerPath, 2.1f);
            }, false);

            // Lucia's arrival callback turns her south and calls Continue, which ends the wait
            // below.
            luciaAI.SetFullPath(_luciaPath, () =>
            {
                luciaAI.FacingDirection = Direction.South;
                Continue();
            });
            
            yield return WaitForContinue();
            
            // The last callback stops the player's path, places Lucia 2 units west of the player's
            // destination (355.9167 - 353.9167) facing east toward the player, and overrides her
            // dialogue. The other callback sets the same facings and calls Continue.
            SingletonBehaviour<ScenePortalManager>.Instance.ChangeScene(new Vector2(355.9167f, 124.1562f), "2playerfarm", () =>
            {
                luciaAI.FacingDirection = Direction.East;
                Player.Instance.facingDirection = Direction.West;

                Continue();
            }, null, () =>
            {
                // The delayed path started at 233 may still be running, so it is stopped here so
                // the player is not pulled away after the scene change.
                Player.Instance.StopPath();
                luciaAI.transform.position = new Vector2(353.9167f, 124.1562f);
                luciaAI.Scene = "2playerfarm";
                luciaAI.FacingDirection = Direction.East;
                Player.Instance.facingDirection = Direction.West;
            
                luciaAI.OverrideDialogue(new DialogueNode
                {
                    dialogueText = new List<string>
                    {
                        "Go and place your farm somewhere."
                    },
                });
            });
            
            yield return WaitForContinue();
            DialogueController.Instance.SetDialogueBustVisuals(luciaAI.Bust, luciaAI.NPCName);
            
            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string>
                {
                    "Here we are, home sweet home! Now we just need to set up your cabin. Go ahead, choose a spot! And don't worry about the weeds," +
                    " I can get those out of the way for you.[]Here, let me give you a little light to work by."
                },
                
            }, () =>
            {
                // The item is added only while PlacedHouse is false, so a replay after the house
                // is placed gives nothing.
                if (!SingletonBehaviour<GameSave>.Instance.GetProgressBoolWorld("PlacedHouse"))
                    Player.Instance.Inventory.AddItem(10100, 1, 1);

                Continue();
            });

            yield return WaitForContinue();
            luciaAI.SetAnimationStateFromTester(10, Direction.South);

            yield return new WaitForSeconds(1f);
            // Showing the light at 0.1 and then tweening the base to 0.9 over 0.45 seconds makes
            // it fade in.
            var light = Player.Instance.transform.Find("Point Light");
            light.gameObject.SetActive(true);
            light.GetComponent<LightFlicker>().SetIntensity(0.1f);
            light.GetComponent<LightFlicker>().SetIntensityOverTime(0.9f);
            
            SingletonBehaviour<HelpNotification>.Instance.SendNotification("Place your house anywhere!", HelpNotification.PlaceHouse);
            
            Complete();
        }
    }
}
