/*
 * Runs a cutscene in response to the static wheat-cut event while enabled. Each cut rechecks
 * CheckProgress and may Begin the scene. SceneRoutine reads the cut count, which LiamWheat has
 * already incremented: a count of one or less plays Liam's warning, and higher counts bring a
 * guard, a 200 money deduction and a move to Town9. Both variants spawn temporary NPCs that
 * Complete and OnDisable destroy. Complete replaces the base version with its own teardown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    public class LiamWheatCutscene : Cutscene
    {
        [SerializeField]
        private PathDescription liamPath;
        private NPCAI liam;
        private NPCAI guard;

        private void OnEnable()
        {
            // Subscribing only while enabled, and unsubscribing in OnDisable, keeps a disabled
            // cutscene from reacting to cuts and leaves no stale handler on the static event.
            LiamWheat.onCutLiamWheat += OnCutLiamWheat;
        }
        private void OnDisable()
        {
            LiamWheat.onCutLiamWheat -= OnCutLiamWheat;
            // Both fields are passed even if the matching variant never spawned them, so either
            // may be null here.
            SingletonBehaviour<NPCManager>.Instance.DestroyTemporaryNPC(liam);
            SingletonBehaviour<NPCManager>.Instance.DestroyTemporaryNPC(guard);
        }

        private void OnCutLiamWheat()
        {
            // A cut that fails CheckProgress is still counted by LiamWheat but starts nothing.
            if (CheckProgress())
            {
                Begin();
            }
        }

        /// <summary>
        /// Does not call base.Complete; instead it cancels dialogue, clears Active, records the
        /// progress flag, restores the UI and removes both temporary NPCs.
        /// </summary>
        public override void Complete()
        {
            DialogueController.Instance.CancelDialogue();
            Active = false;
            // The flag is written only when _cutsceneProgress tests true.
            if (_cutsceneProgress)
            {
                SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter(_cutsceneProgress.progressID, true);
            }
            UIHandler.Instance.ShowAllUI(false);
            SingletonBehaviour<NPCManager>.Instance.DestroyTemporaryNPC(liam);
            SingletonBehaviour<NPCManager>.Instance.DestroyTemporaryNPC(guard);
        }

        protected override IEnumerator SceneRoutine()
        {
            // LiamWheat increments the count before firing the event, so the first cut arrives
            // here as 1 and plays Cutscene1, while the second arrives as 2 and plays Cutscene2.
            if (SingletonBehaviour<GameSave>.Instance.GetProgressIntCharacter("LiamWheatCutCount") <= 1)
            {
                yield return Cutscene1();
            }
            else
            {
                yield return Cutscene2();
            }
        }

        private IEnumerator Cutscene1()
        {
            // Only liamPath.location is used, as Liam's spawn point; he then moves at triple
            // speed.
            liam = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Liam", liamPath.location, "", true);
            liam._moveSpeedMultiplier = 3f;
            List<PathDescription> path = new List<PathDescription>();
            // Two-step approach: straight vertically in his own column to 5 above the player, then
            // to 2 above the player. For example, with the player at (10,20) and Liam at (30,40),
            // he goes to (30,25) and then to (10,22).
            path.Add(new PathDescription { location = new Vector2(liam.transform.position.x, Player.Instance.transform.position.y + 5f) });
            path.Add(new PathDescription { location = new Vector2(Player.Instance.transform.position.x, Player.Instance.transform.position.y + 2f) });
            // Continue fires when the path ends; meanwhile the player is turned north after one
            // second, and WaitForContinue blocks until Liam arrives.
            liam.SetFullPath(path, Continue);

            yield return new WaitForSeconds(1f);

            Player.Instance.facingDirection = Direction.North;

            yield return WaitForContinue();

            liam.FacingDirection = Direction.South;

            DialogueController.Instance.SetDialogueBustVisuals(liam.Bust, liam.NPCName);
            // Both answers have null actions; the reply shown is taken from the second list at the
            // same index as the chosen answer.
            yield return DialogueSingleWithResponse(
                "Farmer, it’s you? I mistook you for a bandit just now![]I don’t know how things are done where you come from, but in Sun Haven we don’t take from our neighbor’s fields.",
                new List<(string text, UnityEngine.Events.UnityAction action)>
                {
                    ("I'm so sorry, it won't happen again.", null),
                    ("What are you going to do about it?", null)
                },
                new List<string>
                {
                    "Thanks, I really want us to be good neighbors.",
                    "If this happens again, I'll have to call the town guards."
                });

            // The fade calls Continue, so Complete runs only after the fade has finished.
            SingletonBehaviour<ScenePortalManager>.Instance.ScreenFadeInOut(Color.black, 60, Continue, null);
            yield return WaitForContinue();

            // The relationship penalty applies whichever answer was chosen.
            liam.AddRelationship(-1);
            Complete();
        }

        private IEnumerator Cutscene2()
        {
            liam = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("Liam", liamPath.location, "", true);
            liam._moveSpeedMultiplier = 3f;
            List<PathDescription> path = new List<PathDescription>();
            path.Add(new PathDescription { location = new Vector2(liam.transform.position.x, Player.Instance.transform.position.y + 5f) });
            path.Add(new PathDescription { location = new Vector2(Player.Instance.transform.position.x, Player.Instance.transform.position.y + 2f) });
            liam.SetFullPath(path, Continue);

            yield return new WaitForSeconds(1f);

            Player.Instance.facingDirection = Direction.North;

            yield return WaitForContinue();

            liam.FacingDirection = Direction.South;
            DialogueController.Instance.SetDialogueBustVisuals(liam.Bust, liam.NPCName);
            yield return DialogueSingleWithResponse(
                "Farmer, it’s you again? I said I would call the guards if I caught you taking my wheat.",
                new List<(string text, UnityEngine.Events.UnityAction action)>
                {
                    ("Ooh, I'm so scared.", null),
                    ("Go ahead and call them, then.", null)
                },
                new List<string>
                {
                    "GUARDS!!",
                    "GUARDS!!"
                });

            // Guard
            guard = SingletonBehaviour<NPCManager>.Instance.InstantiateTemporaryNPC("GenericGuard1", liamPath.location, "", true);
            // The guard also spawns at liamPath.location and takes the same two-step route,
            // shifted 2 units to the right.
            guard._moveSpeedMultiplier = 3f;
            path = new List<PathDescription>();
            path.Add(new PathDescription { location = new Vector2(guard.transform.position.x + 2, Player.Instance.transform.position.y + 5f) });
            // The guard ends level with the player and 2 units to the right, which is why he is
            // then turned west.
            path.Add(new PathDescription { location = new Vector2(Player.Instance.transform.position.x + 2, Player.Instance.transform.position.y) });
            guard.SetFullPath(path, Continue);

            yield return WaitForContinue();
            guard.FacingDirection = Direction.West;
            DialogueController.Instance.SetDefaultBox("Guard");
            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string> { "What's the trouble?" }
            }, Continue);
            yield return WaitForContinue();
            DialogueController.Instance.SetDialogueBustVisuals(liam.Bust, liam.NPCName);
            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string> { "I caught XX stealing wheat from my field." }
            }, Continue);
            yield return WaitForContinue();

            List<string> responses = new List<string>
            {
               "I'll take it from here.[]Let's go thief, you're going to the slammer.",
               "I'll take it from here.[]Let's go thief, you're going to the big house.",
               "I'll take it from here.[]Let's go thief, you're going to jail.",
               "I'll take it from here.[]Let's go thief, you're going into lockup.",
               "I'll take it from here.[]Let's go thief, you're going to the pound."
            };
            DialogueController.Instance.SetDefaultBox("Guard");
            // Random.Range with integer arguments excludes the upper bound, so one of the five
            // lines at indices 0–4 is shown.
            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string> { responses[Random.Range(0, responses.Count)] }
            }, Continue);
            yield return WaitForContinue();
            // The 200 deduction and the relationship penalty apply whichever answer was chosen.
            Player.Instance.AddMoney(-200, true);
            liam.AddRelationship(-1);
            // The scene change is not awaited; Complete runs right after it and destroys both
            // temporary NPCs.
            SingletonBehaviour<ScenePortalManager>.Instance.ChangeScene(new Vector2(384f, 392.9746f), "Town9", null, null, null, true);
            Complete();
        }
    }
}
