/*
 * Replaces an NPC's dialogue with one line of text while a quest step is unfinished. LoadQuest is
 * subscribed to QuestList.OnAcceptQuest while this component is enabled and pushes the override.
 * Either reply then calls CompleteProgress, which sets the step to 1 and cancels the override.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using Sirenix.Utilities;
using UnityEngine.Serialization;

namespace Wish
{
    public class QuestDialogueOverride : MonoBehaviour, IQuestItem
    {
        [SerializeField] private QuestAsset quest;
        [SerializeField] private string progressTrigger;
        [SerializeField] private NPCAI npc;
        [SerializeField] private string overrideText;
        
        public QuestAsset Quest => quest;
        public GameObject GameObject => gameObject;

        private void OnEnable()
        {
            // Paired with the unsubscribe in OnDisable, so a disabled override stops reacting to
            // accepted quests.
            QuestList.OnAcceptQuest += LoadQuest;
        }

        private void OnDisable()
        {
            QuestList.OnAcceptQuest -= LoadQuest;
        }

        public void LoadQuest(Quest questToLoad)
        {
            // Another quest, an empty trigger or a step already at progress 1 leaves the NPC's
            // normal dialogue in place.
            if (questToLoad.name != quest.name || progressTrigger.IsNullOrWhitespace())
                return;
            if (questToLoad.GetProgress(progressTrigger) >= 1f)
                return;

            npc.OverrideDialogue(new DialogueNode
            {
                dialogueText = new List<string> { overrideText },
                responses = new Dictionary<int, Response>
                {
                    { 1, new Response { responseText = () => "Thanks.", action = CompleteProgress } },
                    { 2, new Response { responseText = () => "See ya!", action = CompleteProgress } }
                }
            });
        }

        /// <summary>
        /// Both replies call this and differ only in their text; once the step is 1, LoadQuest's
        /// progress check returns early and the override is not pushed again.
        /// </summary>
        public void CompleteProgress()
        {
            Player.Instance.QuestList.GetQuest(quest.name).SetProgress(progressTrigger, 1f);
            npc.CancelDialogueOverride();
        }
    }
}
