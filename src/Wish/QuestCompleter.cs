/*
 * On scene load, completes questToComplete if the player has it, then starts nextQuest when one is
 * set; without that quest, nothing changes.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace Wish
{
    public class QuestCompleter : MonoBehaviour, IInitializeOnSceneLoad
    {
        public QuestAsset questToComplete;
        public QuestAsset nextQuest;
        
        public void Initialize()
        {
            if (Player.Instance.QuestList.HasQuest(questToComplete.name))
            {
                Player.Instance.QuestList.CompleteQuest(questToComplete.name);
                if (nextQuest != null)
                {
                    Player.Instance.QuestList.StartQuest(nextQuest.name);
                }
            }
        }
        
        /// <summary>
        /// Sets this initializer's place, 1001, among the scene-load initializers.
        /// </summary>
        public int Order => 1001;
    }
}
