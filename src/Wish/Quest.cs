/*
 * Holds the runtime state of one accepted quest: its QuestAsset plus a progress dictionary of
 * floats stored as bytes and mirrored into the character save. StartQuest grants the accept items
 * and records baselines. CheckForCompletion evaluates every requirement list and writes the panel
 * text. CompleteQuest opens the rewards popup, whose accept callback removes the required items
 * and sets the save flags.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Wish
{
    [Serializable]
    public class Quest
    {
        public string name;
        public QuestAsset questAsset;
        /// <summary>
        /// Keys map to 4-byte floats written by SetProgress and read by GetProgress.
        /// </summary>
        public Dictionary<string, byte[]> progress;

        public void StartQuest()
        {
            foreach (var item in questAsset.acceptQuestItems)
            {
                Player.Instance.Inventory.AddItem(item.item.id, item.amount, true);
            }

            // Stores each enemy's current kill count under the enemy's name, so the quest holds
            // the count at the moment of acceptance.
            foreach (var kill in questAsset.killRequirements)
            {
                SetProgress(kill.enemy, SingletonBehaviour<GameSave>.Instance.GetProgressFloat(kill.enemy + "killed"));
            }
            // 'start' holds the day the quest was accepted.
            SetProgress("start", DayCycle.Day);
        }

        public void StartQuestFromSave()
        {

        }

        public bool CheckForCompletion(QuestPanel questPanel)
        {
            bool complete = true;
            if (questPanel)
            {
                // Cleared first, so this pass starts from empty text.
                questPanel.questProgress.text = "";
            }
            // No loop breaks early: every requirement is checked and receives the text field, even
            // after one has failed.
            foreach (var req in questAsset.questProgressRequirements)
            {
                if (!req.CheckForCompletion(this, questPanel ? questPanel.questProgress : null))
                {
                    complete = false;
                }
            }
            foreach (var req in questAsset.itemRequirements)
            {
                if (!req.CheckForCompletion(this, questPanel ? questPanel.questProgress : null))
                {
                    complete = false;
                }
            }
            foreach (var req in questAsset.killRequirements)
            {
                if (!req.CheckForCompletion(this, questPanel ? questPanel.questProgress : null))
                {
                    complete = false;
                }
            }

            if (complete)
            {
                // The location stays empty unless the turn-in NPC exists and has a questLocation.
                string location = "";
                
                NPCAI npc = SingletonBehaviour<NPCManager>.Instance.GetNPC(questAsset.npcToTurnInTo);
                if (npc && !npc.questLocation.IsNullOrWhitespace())
                {
                    location = npc.questLocation;
                }
                // The turn-in line is written only when a panel is given.
                if (questPanel)
                {
                    // Replaces the requirement text with a single turn-in line.
                    questPanel.questProgress.text = QuestRequirement.completeColor + " - Turn in to " + questAsset.npcToTurnInTo + " " + location + "</color>\n";
                }
            }

            return complete;
        }

        /// <summary>
        /// TurnInQuest and onAccept run only from the callback passed to SetRewards, not when the
        /// popup opens.
        /// </summary>
        public void CompleteQuest(Player player, UnityAction onAccept)
        {
            SingletonBehaviour<QuestRewards>.Instance.EnableRewardsPopup();
            SingletonBehaviour<QuestRewards>.Instance.SetRewards(questAsset.choiceRewards, questAsset.guaranteeRewards, () =>
            {
                TurnInQuest(player);
                onAccept?.Invoke();
            });
        }

        private void TurnInQuest(Player player)
        {
            foreach (var itemReqs in questAsset.itemRequirements)
            {
                foreach (var item in itemReqs.items)
                {
                    // Three item ids are routed to AddMoney, AddTickets and AddOrbs with negated
                    // amounts; any other id is removed from the inventory.
                    if(item.item.id == 60000)
                    {
                        player.AddMoney(-item.amount);
                    }
                    else if (item.item.id == 60002)
                    {
                        player.AddTickets(-item.amount);
                    }
                    else if (item.item.id == 60001)
                    {
                        player.AddOrbs(-item.amount);
                    }
                    else
                    {
                        player.Inventory.RemoveItem(item.item.id, item.amount, 0);
                    }
                }
            }
            // Empty or whitespace names skip the world and character flags.
            if (!questAsset.worldProgress.IsNullOrWhitespace())
            {
                SingletonBehaviour<GameSave>.Instance.SetProgressBoolWorld(questAsset.worldProgress, true);
            }
            if (!questAsset.characterProgress.IsNullOrWhitespace())
            {
                SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter(questAsset.characterProgress, true);
            }
        }

        public float GetProgress(string progressCheck)
        {
            // A missing key or null bytes reads as 0, so unset progress such as 'tracking' counts
            // as off.
            if (progress.TryGetValue(progressCheck, out var bytes) && bytes != null)
            {
                return BitConverter.ToSingle(bytes, 0);
            }
            return 0;
        }

        public void SetProgress(string progressCheck, float value = 1f)
        {
            progress[progressCheck] = BitConverter.GetBytes(value);
            // The save's QuestData must already hold an entry for questAsset.name.
            // QuestList.StartQuest creates that entry before any SetProgress call.
            SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.QuestData[questAsset.name][progressCheck] = BitConverter.GetBytes(value);
        }
    }
}
