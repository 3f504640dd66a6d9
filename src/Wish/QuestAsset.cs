/*
 * An authoring asset that describes a quest: whom it is turned in to, which requirement kinds
 * apply, item, progress, kill and progress-flag requirements, items given on accepting, rewards
 * and texts. The Odin ShowIf attributes hide each requirement list in the inspector unless its bit
 * is set in questRequirements. GenerateQuest builds a runtime Quest named after the asset, linked
 * back to it and carrying the given progress dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

namespace Wish
{
    [System.Serializable, CreateAssetMenu(fileName = "Quest", menuName = "Quest", order = 1)]
    public class QuestAsset : ScriptableObject
    {
        [Header("Name")]
        public string questName;

        [Header("Importance")]
        public QuestType questType;
        public int importance;
        public int daysToDo = -1;

        [Header("NPC")]
        public string npcToTurnInTo;
        public bool showTurnInOnMap;
        /// <summary>
        /// These two fields appear in the inspector only when showTurnInOnMap is ticked.
        /// </summary>
        [ShowIf("showTurnInOnMap", true)] public string turnInMap;
        [ShowIf("showTurnInOnMap", true)] public Vector2 turnInLocation;

        /// <summary>
        /// questRequirements is a flags enum; each ShowIf below tests a single bit, so several
        /// requirement kinds can be active together.
        /// </summary>
        [Header("Requirements"), EnumToggleButtons]
        public QuestRequirementEnum questRequirements;
        [ShowIf("@(questRequirements & QuestRequirementEnum.Items)==QuestRequirementEnum.Items", true)]
        public List<ItemCollectionQuestRequirement> itemRequirements;
        [ShowIf("@(questRequirements & QuestRequirementEnum.Progress)==QuestRequirementEnum.Progress", true)]
        public List<QuestProgressRequirement> questProgressRequirements;
        [ShowIf("@(questRequirements & QuestRequirementEnum.Kill)==QuestRequirementEnum.Kill", true)]
        public List<QuestKillRequirement> killRequirements;
        public List<Progress> characterProgressRequirements;
        public List<Progress> worldProgressRequirements;

        [Header("Accept Quest Items")]
        public List<ItemInfo> acceptQuestItems;

        [Header("Rewards")]
        public List<ItemInfo> guaranteeRewards;
        public List<ItemInfo> choiceRewards;

        public string characterProgress;
        public string worldProgress;

        [Header("Text")]
        [TextArea(10, 10)]
        public string endTex;
        [TextArea(10, 10)]
        public string questDescription;
        [TextArea(10, 10)]
        public string bulletinBoardDescription;
        public TextAsset questDialogueText;

        /// <summary>
        /// The quest takes the asset's object name rather than questName, which matches how
        /// QuestList is queried elsewhere by asset name.
        /// </summary>
        public Quest GenerateQuest(Dictionary<string, byte[]> progress)
        {
            Quest q = new Quest()
            {
                name = name,
                progress = progress,
                questAsset = this
            };

            // A null progress becomes an empty dictionary, so the returned quest always has one.
            if (q.progress == null)
            {
                q.progress = new Dictionary<string, byte[]>();
            }

            return q;
        }
    }
}
