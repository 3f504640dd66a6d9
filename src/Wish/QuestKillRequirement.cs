/*
 * Quest requirement counting kills of one enemy: the saved "<enemy>killed" total minus the value
 * the quest stores under the enemy name.
 */
using System;
using TMPro;
using UnityEngine;

namespace Wish
{
    [Serializable]
    public class QuestKillRequirement : QuestRequirement
    {
        public string enemy;
        public int killAmount;

        public override bool CheckForCompletion(Quest quest, TextMeshProUGUI questProgressTMP)
        {
            // Both values are truncated to int before the subtraction; for example, 12 saved and 5
            // on the quest gives 7.
            int enemiesKilled = (int)SingletonBehaviour<GameSave>.Instance.GetProgressFloat(enemy + "killed") - (int)quest.GetProgress(enemy);
            if (questProgressTMP)
                questProgressTMP.text += $" - {enemy} killed {enemiesKilled} / {killAmount}\n";
            return enemiesKilled >= killAmount;
        }
    }
}
