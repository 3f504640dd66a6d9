/*
 * Displays one bulletin board task as a clickable note showing its name, turn-in NPC and reward
 * icons. BulletinBoard.Initialize calls SetupPostit with active set to false for accepted tasks,
 * which dims the note and blocks clicks. A click on an active note asks the board to open the
 * TaskPopup for its quest and slot index.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Wish
{
    public class TaskPostit : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private CanvasGroup canvasGroup;
        [SerializeField] private TextMeshProUGUI questNameTMP;
        [SerializeField] private TextMeshProUGUI questReceiverTMP;
        [SerializeField] private TextMeshProUGUI questPointsTMP;
        [SerializeField] private TextMeshProUGUI coinsTMP;
        [SerializeField] private Transform rewardsTMP;
        [SerializeField] private List<ItemImage> rewardIcons;
        private BulletinBoard bulletinBoard;
        private QuestAsset quest;
        private int index;
        
        public void SetupPostit(QuestAsset quest, BulletinBoard bulletinBoard, bool active, int taskIndex)
        {
            // A null quest hides the note and leaves the earlier quest and board references
            // unchanged.
            if (quest == null)
            {
                gameObject.SetActive(false);
                return;
            }
            gameObject.SetActive(true);
            canvasGroup.interactable = active;
            // Accepted tasks stay visible at 66 percent opacity.
            canvasGroup.alpha = active ? 1f : .66f;
            questNameTMP.text = quest.questName;
            questReceiverTMP.text = quest.npcToTurnInTo;
            index = taskIndex;

            foreach (var itemImage in rewardIcons)
            {
                itemImage.gameObject.SetActive(false);
            }

            // Uses the same reward merge as TaskPopup: choice rewards are appended only when their
            // item id is not among the guaranteed ones, and icons are assigned by position.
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
                var rewardIcon = rewardIcons[i];
                rewardIcon.gameObject.SetActive(true);
                rewardIcon.Initialize(rewardInfo.item.GenerateItem());
                rewardIcon.SetAmount("", rewardInfo.amount);
            }
            
            
            this.quest = quest;
            this.bulletinBoard = bulletinBoard;
        }
        public void OnPointerClick(PointerEventData eventData)
        {
            // Reads the CanvasGroup flag set in SetupPostit, so dimmed notes ignore clicks.
            if (canvasGroup.interactable)
            {
                bulletinBoard.OpenTaskPopup(quest, index);
            }
        }
        
        public void OnPointerEnter(PointerEventData eventData)
        {
            // Hovering tints the note's own Image yellow and leaving restores white, so both
            // handlers need an Image on this object.
            GetComponent<Image>().color = new Color(1f, 1f, 0, 1f);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        }
    }
}
