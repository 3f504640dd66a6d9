/*
 * Shows the details of one bulletin board quest and lets the player accept it. SetupPostit fills
 * in the text, the turn-in NPC portrait and the reward icons, and enables the accept button only
 * if the quest is neither held nor already accepted for this slot. AcceptQuest starts the quest
 * and records acceptance in the save key the board reads, then closes the popup and re-initializes
 * the board.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Wish
{
    public class TaskPopup : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI questNameTMP;
        [SerializeField] private TextMeshProUGUI questDecriptionTMP;
        [SerializeField] private Image npcImage;
        [SerializeField] private TextMeshProUGUI questReceiverTMP;
        [SerializeField] private UnityEngine.UI.Button button;
        [SerializeField] private List<ItemImage> itemIcons;
        [SerializeField] private Transform rewardsTMP;
        
        private BulletinBoard bulletinBoard;
        private QuestAsset quest;
        private int index;
        private BulletinBoardType boardType;
        
        public void SetupPostit(QuestAsset quest, BulletinBoard bulletinBoard, int taskIndex, BulletinBoardType boardType)
        {
            questNameTMP.text = quest.questName;
            
            questDecriptionTMP.text = quest.bulletinBoardDescription;
            questReceiverTMP.text = quest.npcToTurnInTo;

            index = taskIndex;
            this.boardType = boardType;
            foreach (var itemImage in itemIcons)
            {
                itemImage.gameObject.SetActive(false);
            }
            
            // Portraits are looked up by the turn-in NPC name; with no match the image is hidden
            // rather than left showing an earlier sprite.
            if (NPCManager.Instance.npcImages.TryGetValue(quest.npcToTurnInTo, out var sprite))
            {
                npcImage.enabled = true;
                npcImage.sprite = sprite;
                npcImage.SetNativeSize();
            }
            else
            {
                npcImage.enabled = false;
            }
            
            // Merges guaranteed rewards with choice rewards whose item id is not already listed:
            // guaranteed item 5 plus choices 5 and 7 yields icons for 5 and 7. Icons are filled by
            // position, so the merged count must not exceed the number of itemIcons.
            var rewards = quest.guaranteeRewards.ToList();
            foreach (var questChoiceReward in quest.choiceRewards)
            {
                if (!rewards.Any(x => x.item.id == questChoiceReward.item.id))
                {
                    rewards.Add(questChoiceReward);
                }
            }
            for (int i = 0; i < rewards.Count; i++)
            {
                var rewardInfo = rewards[i];
                var rewardIcon = itemIcons[i];
                rewardIcon.gameObject.SetActive(true);
                rewardIcon.Initialize(rewardInfo.item.GenerateItem());
                rewardIcon.SetAmount("", rewardInfo.amount);
            }

            // Builds the key from the board type and index stored above, so those must be set
            // before this line.
            button.interactable = !Player.Instance.QuestList.HasQuest(quest.name) && !GameSave.Instance.GetProgressBoolCharacter("Accepted" + boardType + "Task" + index);
            this.quest = quest;
            this.bulletinBoard = bulletinBoard;
        }

        public void AcceptQuest()
        {
            Player.Instance.QuestList.StartQuest(quest, null, false);
            // SunHaven writes the Accepted key read by BulletinBoard.Initialize, and Barracks
            // writes BarracksCommission plus the index, which that board reads for index 0.
            switch (boardType)
            {
                case BulletinBoardType.SunHaven:
                    GameSave.Instance.SetProgressBoolCharacter("Accepted" + boardType + "Task" + index, true);
                    break;
                case BulletinBoardType.Barracks:
                    GameSave.Instance.SetProgressBoolCharacter("BarracksCommission" + index, true);
                    break;
            }
            
            bulletinBoard.CloseTaskPopup();
            bulletinBoard.Initialize();
        }

        public void ClosePopup()
        {
            bulletinBoard.CloseTaskPopup();
        }
    }
}
