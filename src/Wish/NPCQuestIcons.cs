/*
 * Shows at most one of two quest markers: the ready icon, the complete icon, or neither. Each
 * method sets both icons and QuestIsComplete together, so through these methods the flag is true
 * only while the complete icon is shown.
 */
using UnityEngine;

namespace Wish
{
    public class NPCQuestIcons : MonoBehaviour
    {
        [SerializeField]
        GameObject questReadyIcon;

        [SerializeField]
        GameObject questCompleteIcon;

        public bool QuestIsComplete { get; private set; }

        public void QuestReady()
        {
            questReadyIcon.SetActive(true);
            questCompleteIcon.SetActive(false);
            QuestIsComplete = false;
        }

        public void QuestComplete()
        {
            questReadyIcon.SetActive(false);
            questCompleteIcon.SetActive(true);
            QuestIsComplete = true;
        }

        public void NoQuest()
        {
            questReadyIcon.SetActive(false);
            questCompleteIcon.SetActive(false);
            QuestIsComplete = false;
        }
    }
}
