/*
 * A quest crop that hides itself once its progress step in its quest reaches 1 and stays shown
 * otherwise. Water marks that step done in both the live quest and the save data, then hides the
 * crop.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    public class QuestCrop : Decoration, IQuestItem
    {
        [SerializeField] private QuestAsset quest;
        [SerializeField] private string progressTrigger;

        public QuestAsset Quest => quest;
        public GameObject GameObject => gameObject;
        
        public void LoadQuest(Quest questToLoad)
        {
            // Progress is stored as the four bytes of a float; a missing or null entry, or a value
            // below 1, leaves the crop enabled.
            if (questToLoad.progress.TryGetValue(progressTrigger, out var questData) &&
                questData != null && BitConverter.ToSingle(questData, 0) >= 1f)
            {
                Disable();
                return;
            }

            Enable();
        }

        /// <summary>
        /// Water the crop
        /// </summary>
        /// <returns>If the crop was watered</returns>
        public bool Water()
        {
            // Writing both copies keeps the live quest and the saved character data in step; the
            // method returns true in every case.
            Player.Instance.QuestList.GetQuest(quest.name).progress[progressTrigger] = BitConverter.GetBytes(1f);
            GameSave.Instance.CurrentSave.characterData.QuestData[quest.name][progressTrigger] = BitConverter.GetBytes(1f);
            Disable();
            return true;
        }

        protected void Enable()
        {
            UpdatePosition();
            graphics.gameObject.SetActive(true);
            enabled = true;
        }

        protected void Disable()
        {
            graphics.gameObject.SetActive(false);
            enabled = false;
        }
    }
}
