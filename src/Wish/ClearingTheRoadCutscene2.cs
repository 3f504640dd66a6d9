/*
 * Plays the follow-up scene in which the fed monster vanishes and the guards react, or jumps to
 * its end state when the monster's world progress flag is already set. Initialize finds the
 * monster the same way as the first scene, refreshes its fullness, and then either hides the
 * guards, shows the footprints and completes, or hides the footprints so the routine can reveal
 * them. SceneRoutine walks the player in and fades the screen while swapping the monster for
 * footprints. It then runs the guards in at 1.6 times speed, plays two lines and sends them off.
 * Complete restores their speed and hides the monster.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    public class ClearingTheRoadCutscene2 : Cutscene
    {
        HungryMonster hungryMonster;
        [SerializeField] private List<PathDescription> playerPath;
        [SerializeField] private List<PathDescription> guard1Path1;
        [SerializeField] private List<PathDescription> guard2Path1;
        [SerializeField] private List<PathDescription> guard1Path2;
        [SerializeField] private List<PathDescription> guard2Path2;
        [SerializeField] private NPCAI guard1;
        [SerializeField] private NPCAI guard2;
        [SerializeField] private GameObject footprints;

        public override void Initialize()
        {
            base.Initialize();

            foreach (HungryMonster monster in GameManager.DecorationContainer.GetComponentsInChildren<HungryMonster>(true))
            {
                if (!monster.transform.parent.name.Equals("Pre-Placed"))
                {
                    hungryMonster = monster;
                }
            }

            // UpdateFullness may set the progress flag when every selling slot is full, so the
            // check below sees the current state.
            hungryMonster.UpdateFullness();

            if (SingletonBehaviour<GameSave>.Instance.GetProgressBoolWorld(hungryMonster.progressTokenWhenFull.progressID))
            {
                guard1.gameObject.SetActive(false);
                guard2.gameObject.SetActive(false);
                footprints.SetActive(true);
                Complete();
                // Returning here skips hiding the footprints, so the finished state keeps them
                // visible.
                return;
            }
            footprints.SetActive(false);
        }

        public override void Complete()
        {
            base.Complete();
            // Undoes the 1.6 multiplier that SceneRoutine sets; when Complete is reached from
            // Initialize, this leaves the speed at 1.
            guard1._moveSpeedMultiplier = 1f;
            guard2._moveSpeedMultiplier = 1f;
            hungryMonster.gameObject.SetActive(false);
            UIHandler.Instance.ShowAllUI(false);
        }

        protected override IEnumerator SceneRoutine()
        {
            Player.Instance.SetFullPath(playerPath, 4f, () => { Player.Instance.facingDirection = Direction.North; });
            yield return new WaitForSeconds(1.5f);
            //Fade to black
            SingletonBehaviour<ScenePortalManager>.Instance.ScreenFadeInOut(Color.black, 60f, () =>
            {
                // The first callback swaps the monster for the footprints during the fade. The
                // second, Continue, releases the WaitForContinue that follows.
                hungryMonster.gameObject.SetActive(false);
                footprints.SetActive(true);
            }, Continue);
            //Remove monster and add footprints
            yield return WaitForContinue();

            guard1._moveSpeedMultiplier = 1.6f;
            guard2._moveSpeedMultiplier = 1.6f;
            guard1.SetFullPath(guard1Path1, () => { guard1.FacingDirection = Direction.North; }, 0f );
            // Only guard2's callback calls Continue, so the routine resumes when guard2 arrives,
            // whether or not guard1 has.
            guard2.SetFullPath(guard2Path1, () => { guard2.FacingDirection = Direction.North; Continue(); }, 0f);
            yield return WaitForContinue();
            yield return new WaitForSeconds(.8f);
            DialogueController.Instance.ResetDialogue();
            DialogueController.Instance.SetDefaultBox("Guard");
            DialogueController.Instance.PushDialogue(new DialogueNode() { dialogueText = new List<string>()
            { "Holy moly, that beast has some appetite!" } }, Continue);
            yield return WaitForContinue();

            DialogueController.Instance.ResetDialogue();
            DialogueController.Instance.SetDefaultBox("Guard");
            DialogueController.Instance.PushDialogue(new DialogueNode()
            {
                dialogueText = new List<string>() { "You mean it's awake? Quick, we need to tell the captain!" }
            }, Continue);
            yield return WaitForContinue();

            // The guards deactivate themselves at the ends of their second paths. Complete runs
            // after a fixed 2 s either way.
            guard1.SetFullPath(guard1Path2, () => { guard1.gameObject.SetActive(false); }, 0f);
            guard2.SetFullPath(guard2Path2, () => { guard2.gameObject.SetActive(false); }, 0f);
            yield return new WaitForSeconds(2f);
            Complete();
        }
    }
}
