/*
 * Plays the general store arrival as one coroutine: the player and `emmett` walk set paths, two
 * dialogue boxes play, and the scene ends by opening that NPC's interface. Most steps start an
 * action that calls Continue when it finishes, then wait on WaitForContinue, so each walk or
 * dialogue runs to its end before the next begins. The NPC cannot be interacted with during the
 * scene, and Complete turns it south and makes it interactable again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Wish
{
    public class GeneralStoreCutscene : Cutscene
    {
        [SerializeField] private List<PathDescription> playerPath = null;
        [SerializeField] private List<PathDescription> playerPath2 = null;
        [SerializeField] private List<PathDescription> emmettPath1 = null;
        [SerializeField] private List<PathDescription> emmettPath2 = null;
        [SerializeField] private NPCAI emmett = null;
        /// <summary>
        /// Runs the base completion first, then shows the UI again and puts the NPC back in its
        /// resting state for normal interaction.
        /// </summary>
        public override void Complete()
        {
            base.Complete();
            UIHandler.Instance.ShowAllUI(false);
            emmett.FacingDirection = Direction.South;
            emmett.canInteract = true;
        }
        
        protected override IEnumerator SceneRoutine()
        {            
            Player.Instance.SetFullPath(playerPath, 2.75f, Continue);
            // Emmett is teleported to the first point of his first path so that walk starts from
            // its own beginning, and interaction is turned off until Complete restores it.
            emmett.transform.position = emmettPath1[0].location;
            emmett.FacingDirection = Direction.West;
            emmett.canInteract = false;
            yield return WaitForContinue();

            Player.Instance.facingDirection = Direction.West;
            emmett.SetFullPath(emmettPath1, Continue);
            yield return WaitForContinue();

            DialogueController.Instance.SetDialogueBustVisuals(emmett.Bust, emmett.NPCName, false);
            DialogueController.Instance.PushDialogue(new DialogueNode {dialogueText = new List<string> { "You've got to be that new neighbor people are talking about! Welcome to the General Store. Oh, wait, one sec." } }, Continue, true);
            yield return WaitForContinue();

            // Continue is passed here but not awaited at once: the two timed waits below play out
            // while Emmett walks.
            emmett.SetFullPath(emmettPath2, Continue);
            yield return new WaitForSeconds(.6f);

            Player.Instance.facingDirection = Direction.North;
            yield return new WaitForSeconds(2f);

            // This callback only turns the player north and never calls Continue, so the wait
            // below is released by the Continue handed to Emmett's second path.
            Player.Instance.SetFullPath(playerPath2, 2.75f, () => Player.Instance.facingDirection = Direction.North);
            yield return WaitForContinue();

            emmett.FacingDirection = Direction.South;

            DialogueController.Instance.SetDialogueBustVisuals(emmett.Bust, emmett.NPCName, false);
            DialogueController.Instance.PushDialogue(new DialogueNode { dialogueText = new List<string> {
                "There we go. Anyway, I'm Emmett. I work here, among other places. Lots of other places...[]"+
                "It's only until I save up enough to buy my own house, though. But hey, at least I'm never bored.[]"+
                "I heard people say you're supposed to be a farmer. Well, we sell lots of seeds that could help you get started. Go on now and take a look. I'm not going anywhere 'til 8:00 pm."
            }}, Continue, true);
            yield return WaitForContinue();

            // Registers Emmett with the player's interaction list and then starts his interaction
            // directly, so the store UI opens without the player walking up to him.
            Player.Instance.Interactions.AddInteractable(emmett);
            emmett.Interact(0);
            emmett.OpenUI();
            Complete();
        }
    }
}
