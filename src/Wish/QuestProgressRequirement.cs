/*
 * Quest requirement that is met when every listed progress key on the quest reaches its goal
 * amount. It builds one count string and appends a single coloured line labelled by progressName.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;

namespace Wish
{
    [Serializable]
    public class QuestProgressRequirement : QuestRequirement
    {
        public string progressName;
        public List<QuestProgress> questProgress;

        public override bool CheckForCompletion(Quest quest, TextMeshProUGUI questProgressTMP)
        {
            int totalComplete = 0;
            float totalProgressGoalAmount = 0;
            string amountText = "";
            foreach (QuestProgress progress in questProgress)
            {
                float progressAmount = quest.GetProgress(progress.progress);
                totalProgressGoalAmount += progress.amount;

                if (progressAmount >= progress.amount)
                    ++totalComplete;

                
                // amountText is rewritten for each entry, so the last rule to match wins. It shows
                // "current/goal" when that entry's goal is at least 2, or otherwise "done/summed
                // goals" once the summed goals reach 2. For example, goals 1 and 1 with one done
                // give "1/2", and a single goal of 3 at progress 2 gives "2/3".
                if (totalProgressGoalAmount >= 2f)
                {
                    amountText = totalComplete + "/" + totalProgressGoalAmount;
                }
                if (progress.amount >= 2f)
                {
                    amountText = progressAmount + "/" + progress.amount;
                }
            }

            // An empty list counts as complete, and its amountText stays empty.
            bool completedRequirement = totalComplete >= questProgress.Count;
            if (questProgressTMP)
            {
                if (completedRequirement)
                    questProgressTMP.text += completeColor + " - " + GetProgressNameString(progressName, quest) + " " + amountText + "</color>\n";
                else
                    questProgressTMP.text += notCompleteColor + " - " + GetProgressNameString(progressName, quest) + " " + amountText + "</color>\n";
            }
            return completedRequirement;
        }

        private string GetProgressNameString(string progressName, Quest quest)
        {
            // This one quest shows a fixed label once Player.MaxLevel() is at least 5, and
            // otherwise shows the label unchanged.
            if (quest.name == "TheSunDragonsProtection3Quest")
            {
                if (Player.Instance.MaxLevel() >= 5)
                {
                    return "Level up in any skill";
                }
                return progressName;
            }

            // Every "tomorrow" is removed from the label once DayCycle.Day passes the quest's
            // "start" progress.
            return Regex.Replace(progressName, "tomorrow", DayCycle.Day > quest.GetProgress("start") ? "" : "tomorrow");
        }
    }
}
