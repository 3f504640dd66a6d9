/*
 * Shows this NPC's bust and name in the dialogue UI, hands the shared current dialogue key to Talk
 * without cancelling, then pauses the player.
 */
using System.Collections.Generic;
using QFSW.QC;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

namespace Wish
{
    public class Donovan : NPCAI
    {
        /// <summary>
        /// Shared by all instances; maps a dialogue key to its lines and response options, which
        /// are null for the default entry.
        /// </summary>
        private static Dictionary<string, (List<string>, List<(string, UnityAction<BaseEventData>)>)> _dialogueTree =
            new Dictionary<string, (List<string>, List<(string, UnityAction<BaseEventData>)>)>
            {
                {
                    "default",
                    (new List<string>
                    {
                        "Nothing like a nice bone to hit the spot, this is exactly what I need! Thanks, I'll remember this."
                    }, null)
                }
            };

        /// <summary>
        /// Static, so a change here alters the key every instance's Interact passes next.
        /// </summary>
        protected static string _currentDialogueKey = "default";

        public override void Interact(int interactType)
        {
            DialogueController.Instance.SetDialogueBustVisuals(_bust, name, true);
            Talk(_currentDialogueKey, false);
            Player.Instance.Pause();
        }

        /// <summary>
        /// Cancels the active dialogue only when cancelDialogue is true; with false, nothing is
        /// called.
        /// </summary>
        public static void Talk(string key, bool cancelDialogue = true)
        {
            if (cancelDialogue)
            {
                DialogueController.Instance.CancelDialogue();
            }
        }
    }
}
