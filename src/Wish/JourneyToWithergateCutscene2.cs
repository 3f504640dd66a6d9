/*
 * Plays the ferryman greeting, and can chain into the next journey cutscene. Initialize advances
 * "JourneyToWithergate2Quest" to "JourneyToWithergate3Quest". SceneRoutine waits for the player to
 * finish walking, then shows one dialogue with a single reply. That reply sets `complete` and
 * resumes the routine, and Complete then begins `journeyToWithergateCutscene3` only when
 * `complete` is true.
 */
using Coffee.UIEffects;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    public class JourneyToWithergateCutscene2 : Cutscene
    {
        [SerializeField]
        private List<PathDescription> playerPath;
 
    
        private bool complete;

        [SerializeField]
        private Cutscene journeyToWithergateCutscene3;


        /// <summary>
        /// The quest-3 check runs before quest 2 is swapped for quest 3. So the flag reset for
        /// cutscenes 2 and 3 happens only on an Initialize where quest 3 was already held, which
        /// makes them replayable.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            if (Player.Instance.QuestList.HasQuest("JourneyToWithergate3Quest"))
            {
                SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("JourneyToWithergateCutscene2", false);
                SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("JourneyToWithergateCutscene3", false);
            }

            if (Player.Instance.QuestList.HasQuest("JourneyToWithergate2Quest"))
            { 
                Player.Instance.QuestList.CompleteQuest("JourneyToWithergate2Quest");
                Player.Instance.QuestList.StartQuest("JourneyToWithergate3Quest");
            } 
        }

        public override void Complete()
        {
   
            base.Complete();

            UIHandler.Instance.ShowAllUI();
                         
            if (complete)
            {
                this.journeyToWithergateCutscene3.Begin();
            }
        }

        protected override IEnumerator SceneRoutine()
        { 
            // The path callback both faces the player north and calls Continue, so the wait below
            // lasts until the walk ends.
            Player.Instance.SetFullPath(this.playerPath, 4f, () =>
            {
                Player.Instance.facingDirection = Direction.North;
                this.Continue();
            });

            yield return WaitForContinue();

            yield return new WaitForSeconds(0.9f);

            #region Dialogue

            DialogueController.Instance.ResetDialogue();
            DialogueController.Instance.SetDefaultBox("Charon");

            var text = ("Eh? Ah... a traveler. Much time has passed since I last saw one such as yourself.[]You seek entry to the City of Darkness, yes? I am honorbound by the Demon King Minos to ferry wayward souls to Withergate until my debt is paid.[]Come aboard, traveler. Let us embark.");

            List<ValueTuple<string, UnityAction>> responses = new List<ValueTuple<string, UnityAction>>()
                    {
                        { ("I'm ready.", () =>
                        {
                            this.complete= true;
                            this.Continue();
                        }) }
                    };
            // The reply's action calls Continue, which the next WaitForContinue waits on.
            yield return DialogueSingle(text, responses);
            yield return WaitForContinue();

            #endregion

            Complete();
        }
    }
}
