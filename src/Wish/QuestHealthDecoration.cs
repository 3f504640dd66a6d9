/*
 * A damageable decoration tied to a quest step. It is hidden once the step's stored progress
 * reaches 1 and is otherwise restored to full health. Die records the step as 1 in the live quest
 * and in the save data, then hides the object.
 */
using System;
using UnityEngine;

namespace Wish
{
    public class QuestHealthDecoration : HealthDecoration, IQuestItem
    {
        [SerializeField] private QuestAsset quest;
        [SerializeField] private string progressTrigger;

        public QuestAsset Quest => quest;
        public GameObject GameObject => gameObject;

        public void LoadQuest(Quest questToLoad)
        {
            if (questToLoad.progress.TryGetValue(progressTrigger, out var questData) &&
                questData != null && BitConverter.ToSingle(questData, 0) >= 1f)
            {
                Disable();
                return;
            }

            Enable();
        }

        public override void Die()
        {
            if (deathSound)
            {
                AudioManager.Instance.PlayOneShot(deathSound, transform.position, 0.25f, 0.1f);
            }
            // This is the same four-byte float 1 that LoadQuest reads, written to both copies so
            // that a reload keeps the object hidden.
            Player.Instance.QuestList.GetQuest(quest.name).progress[progressTrigger] = BitConverter.GetBytes(1f);
            GameSave.Instance.CurrentSave.characterData.QuestData[quest.name][progressTrigger] = BitConverter.GetBytes(1f);
            Disable();
        }
        
        protected void Enable()
        {
            // Resets to full health with the slider at 1 and hidden, so a re-enabled object shows
            // no leftover damage.
            _currentHealth = health;
            if (_healthSlider)
            {
                _healthSlider.value = 1f;
                _healthSlider.gameObject.SetActive(false);
            }
            transform.GetChild(0).gameObject.SetActive(true);
            GetComponent<Collider2D>().enabled = true;
            enabled = true;
        }

        protected void Disable()
        {
            // Hiding child 0 and turning off the collider leaves the object unseen and unhittable.
            transform.GetChild(0).gameObject.SetActive(false);
            GetComponent<Collider2D>().enabled = false;
            enabled = false;
        }
    }
}
