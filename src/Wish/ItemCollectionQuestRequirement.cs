/*
 * Quest requirement that is met when the player's inventory holds at least the listed amount of
 * every item. Each entry appends a green or red progress line to the optional text.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Wish
{
    [Serializable]
    public class ItemCollectionQuestRequirement : QuestRequirement
    {
        public List<ItemInfo> items;

        public override bool CheckForCompletion(Quest quest, TextMeshProUGUI questProgressTMP)
        {
            bool completedRequirement = true;
            foreach (ItemInfo itemRequirements in items)
            {
                int amountInInventory = Player.Instance.Inventory.GetAmount(itemRequirements.item.id);
                bool requirementComplete = amountInInventory >= itemRequirements.amount;
                if (questProgressTMP)
                {
                    if (requirementComplete)
                        questProgressTMP.text += $"{completeColor} - {itemRequirements.item.name} {amountInInventory} / {itemRequirements.amount}</color>\n";
                    else
                        questProgressTMP.text += $"{notCompleteColor} - {itemRequirements.item.name} {amountInInventory} / {itemRequirements.amount}</color>\n";
                }
                // The loop keeps going after a shortfall so that every item still gets its
                // progress line. An empty list counts as complete.
                if (!requirementComplete)
                    completedRequirement = false;
            }

            return completedRequirement;
        }
    }
}
