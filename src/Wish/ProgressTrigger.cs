/*
 * Starts a cutscene once the locally owned player enters the trigger and every saved condition
 * holds. CheckProgress requires listed progress flags to be set, other listed flags to be unset,
 * the trigger's own flag and the cutscene's flag to be unset, and listed quests to be held and
 * complete. On success the trigger's own flag is saved and the component disables itself, so it
 * fires at most once per enable.
 */
using Sirenix.Utilities;
using UnityEngine;

namespace Wish
{
    public class ProgressTrigger : MonoBehaviour
    {
        public Progress progress;
        public Cutscene cutscene;
        [SerializeField] private System.Collections.Generic.List<Progress> _progressCompleteTriggers;
        [SerializeField] private System.Collections.Generic.List<Progress> _progessIncompleteTriggers;
        [SerializeField] private System.Collections.Generic.List<QuestAsset> _completeQuests;

        private void OnTriggerEnter2D(Collider2D collider)
        {
            // Unity still delivers trigger messages to disabled components, so this check is what
            // lets enabled = false below stop repeats.
            if (!isActiveAndEnabled)
            {
                return;
            }

            // Proceeds when no Progress asset is assigned, or when the assigned one has a
            // non-blank ID.
            if (!progress || !progress.progressID.IsNullOrWhitespace())
            {
                if (collider.CompareTag("Player") && collider.GetComponent<Player>().IsOwner)
                {
                    if (CheckProgress())
                    {
                        if (progress)
                        {
                            GameSave.Instance.SetProgressBoolCharacter(progress.progressID, true);
                        }

                        cutscene.Begin();
                        enabled = false;
                    }
                }
            }
        }

        private bool CheckProgress()
        {
            foreach (var trigger in _progressCompleteTriggers)
            {
                // A flag missing from the save fails this check, while in the incomplete-list
                // check below a missing flag passes.
                if (!GameSave.Instance.TryGetProgressBoolCharacter(trigger.progressID, out var complete) || !complete)
                {
                    return false;
                }
            }

            foreach (var trigger in _progessIncompleteTriggers)
            {
                if (GameSave.Instance.TryGetProgressBoolCharacter(trigger.progressID, out var complete) && complete)
                {
                    return false;
                }
            }

            if (progress && GameSave.Instance.TryGetProgressBoolCharacter(progress.progressID, out var progressComplete) && progressComplete)
            {
                return false;
            }

            // Cutscenes already seen are skipped through their own progress flag, even when no
            // Progress asset is set.
            if (GameSave.Instance.TryGetProgressBoolCharacter(cutscene.Progress.progressID, out var cutsceneComplete) && cutsceneComplete)
            {
                return false;
            }

            foreach (var quest in _completeQuests)
            {
                if (!Player.Instance.QuestList.HasQuest(quest.name) || !Player.Instance.QuestList.QuestComplete(quest.name))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
