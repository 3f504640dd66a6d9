/*
 * Loads every QuestAsset under the Resources folder "Quest Assets" on Awake and indexes them by
 * asset name for lookup. On each scene load, Initialize gathers the scene's IQuestItem objects. It
 * then shows or hides each one according to the player's quest list, and hands visible items the
 * player's copy of their quest.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Wish
{
    public class QuestManager : SingletonBehaviour<QuestManager>, IInitializeOnSceneLoad
    {
        Dictionary<string, QuestAsset> questDictionary = new Dictionary<string, QuestAsset>();
        public QuestAsset[] AllQuests { get; set; }
        public List<IQuestItem> sceneQuestItems;

        private void Awake()
        {
            AllQuests = Resources.LoadAll<QuestAsset>("Quest Assets");

            foreach (var item in AllQuests)
            {
                // Keys are asset names; if two assets share a name, the later one overwrites the
                // earlier.
                questDictionary[item.name] = item;
            }
        }

        public QuestAsset GetQuest(string name)
        {
            // An unknown name gives null instead of throwing, so callers such as StartQuest
            // receive null for a missing quest.
            return questDictionary.TryGetValue(name, out QuestAsset asset) ? asset : null;
        }

        public void Initialize()
        {
            sceneQuestItems = Utilities.Find<IQuestItem>();
            UpdateQuestItems();

        }

        public void UpdateQuestItems()
        {
            // Lazily collects the items if UpdateQuestItems is called before Initialize has run.
            if (sceneQuestItems == null)
                sceneQuestItems = Utilities.Find<IQuestItem>();

            foreach (IQuestItem questItem in sceneQuestItems)
            {
                // Skips entries whose underlying object has been destroyed or has no GameObject.
                if (!questItem.Equals(null) && questItem.GameObject != null)
                {
                    // Hides the item when the player lacks the quest or has already completed it;
                    // otherwise it falls through, is shown, and loads the player's quest.
                    if (!Player.Instance.QuestList.HasQuest(questItem.Quest.name) || Player.Instance.QuestList.QuestComplete(questItem.Quest.name))
                    {
                        if (!questItem.Equals(null) && questItem.GameObject)
                        {
                            questItem.GameObject?.SetActive(false);
                            continue;
                        }
                    }

                    questItem.GameObject?.SetActive(true);

                    questItem.LoadQuest(Player.Instance.QuestList.GetQuest(questItem.Quest.name));
                }
            }
        }

        public int Order => 10;
    }
}
