/*
 * Drives the quest-rewards popup. SetRewards loads a list of choice rewards and a list of
 * guaranteed rewards into fixed UI slots, the player selects one choice slot, and AcceptRewards
 * grants everything and runs the caller's callback. Showing the popup pauses the player under the
 * "QuestRewards" key, and hiding it removes that key. AcceptingRewards stays true from SetRewards
 * until AcceptRewards finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Wish
{
    /// <summary>
    /// Holds one reward entry; amount defaults to 1 when not set.
    /// </summary>
    [Serializable]
    public class ItemInfo
    {
        public ItemData item;
        public int amount = 1;
    }

    public class QuestRewards : SingletonBehaviour<QuestRewards>
    {
        [SerializeField] private GameObject rewards;
        [SerializeField] private List<ItemImage> choiceRewards;
        [SerializeField] private List<ItemImage> guaranteedRewards;
        [SerializeField] private UnityEngine.UI.Button acceptButton;
        /// <summary>
        /// Holds the choice slot picked by the player, or null; AcceptRewards grants it on top of
        /// the guaranteed rewards.
        /// </summary>
        private ItemImage selectedImage;
        private UnityAction onAcceptRewards;
        private List<ItemInfo> questChoiceRewards;
        private List<ItemInfo> questGuaranteedRewards;

        public bool AcceptingRewards = false;

        /// <summary>
        /// Wires the accept button and starts hidden, which also removes any leftover
        /// "QuestRewards" pause object.
        /// </summary>
        private void Awake() {
            acceptButton.onClick.AddListener(AcceptRewards);
            DisableRewardsPopup();
        }

        public void EnableRewardsPopup() {
            rewards.gameObject.SetActive(true);
            Player.Instance?.AddPauseObject("QuestRewards");
        }

        public void DisableRewardsPopup() {
            rewards.gameObject.SetActive(false);
            Player.Instance?.RemovePauseObject("QuestRewards");
        }

        public void SetRewards(List<ItemInfo> questChoiceRewards, List<ItemInfo> questGuaranteedRewards, UnityAction onAccept) {
            this.questChoiceRewards = questChoiceRewards;
            this.questGuaranteedRewards = questGuaranteedRewards;
            this.onAcceptRewards = onAccept;
            // Runs after the lists are stored, so the accept button state computed there reflects
            // the new choice list.
            SetSelectedItem(null);
            AcceptingRewards = true;

            // With nothing in either list there is nothing to show, so the rewards are accepted at
            // once: the callback fires, the popup closes and AcceptingRewards goes back to false.
            if (questChoiceRewards == null || questChoiceRewards.Count <= 0) {
                if (questGuaranteedRewards == null || questGuaranteedRewards.Count <= 0) {
                    AcceptRewards();
                    return;
                }
            }

            // Fills slots by index; slots past the end of the reward list are emptied, and rewards
            // beyond the number of slots are not shown.
            for (int i = 0; i < choiceRewards.Count; i++) {
                ItemImage slot = choiceRewards[i];
                if (questChoiceRewards != null && questChoiceRewards.Count > i) {
                    ItemInfo info = questChoiceRewards[i];
                    slot.Initialize(info.item.GetItem());
                    // The count label appears only for amounts above 1, so an amount of 100 shows
                    // "100" and an amount of 1 shows an empty label.
                    slot.SetAmount(info.amount > 1 ? info.amount.ToString() : "", info.amount);

                    // slot is declared inside the loop, so each handler selects its own slot.
                    slot.onPointerDown = () => {
                        SetSelectedItem(slot);
                    };
                } else {
                    slot.Initialize(null);
                    slot.SetAmount("", 0);
                }
            }

            // Guaranteed slots get no pointer handler, so they cannot be selected.
            for (int i = 0; i < guaranteedRewards.Count; i++) {
                ItemImage slot = guaranteedRewards[i];
                if (questGuaranteedRewards != null && questGuaranteedRewards.Count > i) {
                    ItemInfo info = questGuaranteedRewards[i];
                    slot.Initialize(info.item.GetItem());
                    slot.SetAmount(info.amount > 1 ? info.amount.ToString() : "", info.amount);
                } else {
                    slot.Initialize(null);
                    slot.SetAmount("", 0);
                }
            }
        }

        public void AcceptRewards() {
            if (questGuaranteedRewards != null && questGuaranteedRewards.Count >= 0) {
                foreach (ItemInfo info in questGuaranteedRewards) {
                    // Each guaranteed entry is added with its own amount before the chosen item.
                    Player.Instance.Inventory.AddItem(info.item.GenerateItem(), info.amount, true);
                }
            }

            if (selectedImage != null) {
                // The chosen reward is looked up by the selected slot's Item, and a fresh item is
                // generated with the slot's Amount.
                Player.Instance.Inventory.AddItem(ItemDatabase.GetItemData(selectedImage.Item).GenerateItem(), selectedImage.Amount, true);
            }


            // The callback runs before the popup is hidden and the flag is cleared; in
            // BarracksIntro4_End the callback is Continue.
            onAcceptRewards?.Invoke();
            DisableRewardsPopup();
            UIHandler.Instance.selector.DisableSelector();
            AcceptingRewards = false;
        }

        /// <summary>
        /// Stores the selection, moves or hides the selector, and updates whether the accept button
        /// can be pressed.
        /// </summary>
        public void SetSelectedItem(ItemImage item) {
            selectedImage = item;
            if (item != null) {
                UIHandler.Instance.selector.SetSelectionOnImage(item.GetComponent<RectTransform>());
            } else {
                UIHandler.Instance.selector.DisableSelector();
            }
            // Accept stays disabled until a choice is made, unless there is nothing to choose.
            acceptButton.interactable = selectedImage != null || questChoiceRewards == null || questChoiceRewards.Count <= 0;
        }
    }
}
