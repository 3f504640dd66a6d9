/*
 * A bed decoration that sends the local player to sleep when they walk onto it, unless the bed is
 * tied to an NPC the character is not married to. Entering only counts once player.LeftBed is
 * true, and OnTriggerExit2D sets that flag when the player steps off. A refused attempt shows a
 * one-button dialogue and pauses the player until the dialogue is dismissed or the player is
 * unpaused.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    public class Bed : Decoration
    {
        public Vector2 bedSleepOffset;

        public bool hasMarriageRequirement;
        public string NPC;

        /// <summary>
        /// Size is in sub-tiles, six per world unit, so halving and dividing by 6 reaches the bed's
        /// centre. For example, size (12, 18) gives an offset of (1, 1.5) before bedSleepOffset is
        /// added.
        /// </summary>
        public Vector3 SleepingSpot => transform.position + new Vector3(((float)size.x) / 2 / 6 + bedSleepOffset.x, ((float)size.y) / 2 / 6 + bedSleepOffset.y);

        protected void OnTriggerEnter2D(Collider2D col)
        {
            Player player = col.GetComponent<Player>();
            // Only the owning client's player reacts, and only while LeftBed is true.
            if (player && player.IsOwner && player.LeftBed)
            {
                // The flag key is "MarriedTo" followed by the NPC field, read from character
                // progress.
                if(hasMarriageRequirement && !SingletonBehaviour<GameSave>.Instance.GetProgressBoolCharacter("MarriedTo" + NPC)) 
                {
                    FailAttemptToSleep();
                    return;
                }
                player.RequestSleep(this);
            }
        }

        protected override void OnTriggerExit2D(Collider2D col)
        {
            Player player = col.GetComponent<Player>();
            if (player && player.IsOwner)
            {
                player.LeftBed = true;
            }
        }

        public void FailAttemptToSleep()
        {
            DialogueController.Instance.SetDefaultBox("");
            DialogueController.Instance.PushDialogue(new DialogueNode
            {
                dialogueText = new List<string>() { "You must be married to " + NPC + " to sleep in their bed!" },
                responses = new Dictionary<int, Response>()
                {
                    {1, new Response{
                            responseText = delegate { return "Got it."; },
                            action = delegate
                            {
                                DialogueController.Instance.CancelDialogue(true, null, true);
                            } }
                    }
                }
            }, null, true, false);
            // The player stays paused while the refusal is shown, and the "Got it." response
            // cancels the dialogue directly.
            Player.Instance.Pause();
            // Unpausing the player closes this dialogue. The handler runs once and then removes
            // itself.
            Player.Instance.OnUnpausePlayer -= CancelDialogueOnUnpause;
            Player.Instance.OnUnpausePlayer += CancelDialogueOnUnpause;
        }

        private void CancelDialogueOnUnpause()
        {
            Player.Instance.OnUnpausePlayer -= CancelDialogueOnUnpause;
            DialogueController.Instance.CancelDialogue();
        }
    }
}
