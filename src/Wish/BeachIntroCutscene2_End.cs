/*
 * Closes the beach fishing intro. SceneRoutine raises a barrier, spawns a temporary NPC facing
 * west, pushes one dialogue node and waits for it, then fades the screen through black and calls
 * Complete. Complete lowers the barrier, reactivates the listed fish, re-enables fish spawning,
 * shows the UI and destroys the NPC. OnDisable repeats the spawning and NPC cleanup by name, so
 * those are also undone if the object is disabled before Complete runs.
 */
namespace Wish {
    using UnityEngine;
    using UnityEngine.Events;
    using System.Collections;
    using System.Collections.Generic;

    public class BeachIntroCutscene2_End : Cutscene {
        [SerializeField] private PathDescription peterLocation;

        [SerializeField] private GameObject barrier;
        
        private NPCAI peterAI;

        public Fish[] fishSetDeactive;

        private void OnDisable() {
            // Instance is null-checked here, unlike in Complete, and the NPC is removed by name
            // because peterAI may never have been assigned.
            SingletonBehaviour<NPCManager>.Instance?.DestroyTemporaryNPC("Peter");
            FishSpawnManager.CanSpawnFish = true;
            
            WithinMultipartCutscene = false;
        }

        public override void Complete() {
            base.Complete();

            barrier.SetActive(false);
            foreach (var f in fishSetDeactive) {
                f.gameObject.SetActive(true);
            }

            FishSpawnManager.CanSpawnFish = true;

            UIHandler.Instance.ShowAllUI();

            SingletonBehaviour<NPCManager>.Instance.DestroyTemporaryNPC(peterAI);

            WithinMultipartCutscene = false;
        }

        protected override IEnumerator SceneRoutine() {
            SingletonBehaviour<HelpNotification>.Instance.DisableNotification(HelpNotification.CatchFish);
            SingletonBehaviour<HelpNotification>.Instance.DisableNotification(HelpNotification.CatchFishHelp);
            
            barrier.SetActive(true);
            
            // The returned AI is kept so that Complete can destroy this exact instance.
            peterAI = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Peter", peterLocation.location, "", true);
            peterAI.FacingDirection = Direction.West;
            peterAI.canInteract = false;
            peterAI.watchingPlayer = true;

            DialogueController.Instance.SetDialogueBustVisuals(peterAI.Bust, peterAI.NPCName);

            DialogueController.Instance.PushDialogue(new DialogueNode {
                    dialogueText = new List<string> {
                        "Hey, cheers! Not bad for your first cast.[]" +
                        "Keep fishing and you'll have food on your table every night. " +
                        "Come on back to my shop here if you ever want to upgrade that old rod."
                    },
                },
                () => { Continue(); });
            
            // The dialogue's completion callback calls Continue, so the routine resumes only after
            // the node has finished.
            yield return WaitForContinue();
            
            // The fade's callback calls Continue in the same way, so Complete runs only after that
            // callback fires.
            SingletonBehaviour<ScenePortalManager>.Instance.ScreenFadeInOut(Color.black, 60, () => {Continue();});

            yield return WaitForContinue();
            
            Complete();
        }
    }
}
