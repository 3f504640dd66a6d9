/*
 * Runs a placeable crafting station. The player picks a recipe row, Craft takes that recipe's
 * inputs from the inventory and appends timed entries to craftingData.items, and
 * SetupCraftingQueue turns that queue into one DelayCraft coroutine and tween per entry. When an
 * entry's time runs out, FinishItem moves it to craftingData.completeItems and shows a bubble for
 * that item. Interacting while completed items exist runs OpenRoutine, which spawns them as
 * pickups. craftingData is the shared state: SaveMeta serializes it into meta after each change,
 * and SendNewMeta passes it on. SetMeta and ReceiveNewMeta rebuild the queue from it, counting the
 * time passed since timeStart as progress.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ZeroFormatter;

namespace Wish
{

    public class CraftingTable : Decoration, IInteractable
    {
        /// <summary>
        /// When true, Interact refuses use until the relationship value it checks reaches 15.
        /// </summary>
        [SerializeField] protected bool requireRelationship = false;
        /// <summary>
        /// Divides each entry's craft time in Craft, so 2 halves it. It must not be zero.
        /// </summary>
        [SerializeField] private float craftSpeedMultiplier = 1;
        [SerializeField] private GameObject ui;
        [SerializeField] private string interactText = "Craft";
        [SerializeField] private CraftingPanel _craftingPanelPrefab;
        [SerializeField] private CraftingUI craftingUI;
        [SerializeField] private CraftingNotificationBubble _notificationBubblePrefab;
        /// <summary>
        /// Candidate recipes. Initialize builds a panel only for those whose progress tokens are
        /// all set.
        /// </summary>
        [SerializeField] [ListDrawerSettings(ShowPaging = false)] private List<Recipe> _craftingRecipes = new List<Recipe>();
        /// <summary>
        /// Maps each recipe to its panel. Initialize fills it and Refresh walks it.
        /// </summary>
        private Dictionary<Recipe, CraftingPanel> craftingPanels = new Dictionary<Recipe, CraftingPanel>();
        /// <summary>
        /// Keyed by item ID, so repeated finishes of the same item pulse and relabel one bubble
        /// instead of adding new ones.
        /// </summary>
        private Dictionary<int, CraftingNotificationBubble> _bubbles = new Dictionary<int, CraftingNotificationBubble>();
        private Coroutine craftRoutine;
        /// <summary>
        /// Holds one coroutine per queued entry, started by SetupCraftingQueue and stopped by
        /// StopCraftRoutines.
        /// </summary>
        private List<Coroutine> craftRoutines = new List<Coroutine>();

        protected CraftingTableData craftingData;
        /// <summary>
        /// True while OpenRoutine hands out items, which makes Full read false.
        /// </summary>
        protected bool opening = false;
        protected Animator animator;

        /// <summary>
        /// Running sum of the craft times of scheduled entries. Craft extends it, each finished
        /// tween subtracts its entry, and SetupCraftingQueue rebuilds it from zero.
        /// </summary>
        private float queueTime = 0;
        /// <summary>
        /// Set by NeedsRefresh and cleared by Refresh in LateUpdate, so several inventory updates
        /// in one frame cause a single Refresh.
        /// </summary>
        private bool needsRefresh = false;

        /// <summary>
        /// Holds the live DelayedCall tweens. They are killed and cleared before any rescheduling,
        /// so an old tween can't finish an entry a second time.
        /// </summary>
        private HashSet<Tween> craftTweens = new HashSet<Tween>();

        public override bool Breakable
        {
            // Breaking is allowed only with no data, or with both the queue and the completed list
            // empty.
            get => craftingData == null || (craftingData.completeItems.Count == 0 && craftingData.items.Count == 0);
        }

        public Transform Transform
        {
            get => transform;
        }

        protected bool Full
        {
            // Completed output waits for pickup, unless OpenRoutine is already handing it out.
            get => craftingData != null && craftingData.completeItems.Count > 0 && !opening;
        }

        protected override void Awake() 
        {
            base.Awake();

            // The UI starts hidden with the progress sliders cleared. The cancel and close buttons
            // are wired once here.
            animator = GetComponent<Animator>();
            ui.SetActive(false);
            DisableSliders();
            craftingUI.cancelButton.onClick.AddListener(CancelCrafting);
            craftingUI.closeButton.onClick.AddListener(CloseUI);
        }

        private void Start()
        {
            // Panels need the player's inventory, so Initialize waits for the player event if no
            // player exists yet.
            if (Player.Instance)
            {
                Initialize();
            }
            else
            {
                Player.OnPlayerInitializedAsOwner += Initialize;
            }
        }

        private void LateUpdate()
        {
            if (needsRefresh)
            {
                Refresh();
            }
        }

        #region IInteractable
        public void Interact(int interactType)
        {
            // The table is refused when the relationship entry is missing or below 15. The
            // "crafting" pause object is held until the dialogue's callback removes it.
            if (requireRelationship &&(!SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Relationships.ContainsKey("Lynn") ||
            SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Relationships["Lynn"] < 15f))
            {
                Player.Instance.AddPauseObject("crafting");
                DialogueController.Instance.SetDefaultBox("");
                DialogueController.Instance.PushDialogue(new DialogueNode()
                {
                    dialogueText = new List<string>() {
                    "I shouldn't use this without permission. Maybe if I get to know Lynn better, she will let me use it.",
                }
                }, () =>
                {
                    Player.Instance.RemovePauseObject("crafting");
                }, true, true);
                return;
            }

            // Waiting output is collected instead of opening the UI.
            if (Full)
            {
                StartCoroutine(OpenRoutine());
                return;
            }

            OpenUI();
        }

        public void EndInteract(int interactType)
        {
            CloseUI();
        }

        public void Target()
        {

        }

        public void UnTarget()
        {

        }

        public InteractionInfo InteractionPoint
        {
            get
            {
                // The prompt switches to "Pickup Items" whenever Full is true, to match the branch
                // Interact takes.
                InteractionInfo info = new InteractionInfo
                {
                    transform = transform,
                    interactionPoint = transform.position + new Vector3(size.x / 6f, -0.005f, -0.005f) + new Vector3(0, Constants.ONE_OVER_SQRT_TWO, -Constants.ONE_OVER_SQRT_TWO),
                    interactionText = new List<string> { Full ? "Pickup Items" : interactText },
                };

                return info;
            }
        }
        #endregion IInteractable

        public override void SetMeta(DecorationPositionData decorationData)
        {
            base.SetMeta(decorationData);

            // If the stored meta can't be read, both lists are replaced with empty ones so the
            // queue code can iterate them.
            if (!DeserializeMeta(decorationData.meta, out craftingData))
            {
                craftingData.items = new List<ItemCraftInfo>();
                craftingData.completeItems = new List<ItemAmount>();
            }

            SetupCraftingQueue();
        }

        public virtual void CloseUI()
        {
            // Removes the handler that OpenUI adds, so a closed window stops refreshing on
            // inventory changes.
            UIHandler.Instance.CloseExternalUI(ui);
            Inventory inventory = Player.Instance.Inventory;
            inventory.OnInventoryUpdated -= NeedsRefresh;
        }

        public override void SaveMeta()
        {
            meta = ZeroFormatterSerializer.Serialize(craftingData);
        }

        public override void SendNewMeta(byte[] newMeta)
        {
            GameManager.onDecorationMetaUpdated?.Invoke(Position, sceneID, newMeta);
        }

        public override void ReceiveNewMeta(byte[] newMeta)
        {
            // The incoming bytes replace local state. SaveMeta keeps meta in step,
            // ResetCraftingTable kills the old tweens, bubbles and sliders, and only then does
            // SetupCraftingQueue schedule from the new data.
            if (!DeserializeMeta(newMeta, out craftingData))
            {
                craftingData.items = new List<ItemCraftInfo>();
                craftingData.completeItems = new List<ItemAmount>();
            }

            SaveMeta();
            ResetCraftingTable();
            SetupCraftingQueue();
        }

        private void ResetCraftingTable()
        {
            if (animator != null)
            {
                animator.SetBool("Crafting", false);
            }

            ResetBubbles();

            // The null check covers tweens that have already finished or been killed.
            foreach (Tween tween in craftTweens)
            {
                tween?.Kill();
            }
            craftTweens.Clear();

            DisableSliders();

            SetCraftingQueueImages();
        }

        private void SetCraftingQueueImages()
        {
            // Every slot is cleared and hidden first, so slots left over from a longer queue don't
            // stay visible.
            foreach (ItemImage itemImage in craftingUI.craftingQueueImages)
            {
                itemImage.Initialize(null);
                itemImage.gameObject.SetActive(false);
                itemImage.SetAmount("", 0);
            }

            // Consecutive entries of an equal item share one slot with a summed count. For
            // example, A×1, A×1, B×2 show as A 2 and B 2 in two slots. Once every slot is used,
            // the remaining entries aren't drawn.
            int index = 0;
            for (int i = 0; i < craftingData.items.Count; i++)
            {
                if (index < craftingUI.craftingQueueImages.Count)
                {
                    ItemImage currentImage = craftingUI.craftingQueueImages[index];
                    ItemImage previousImage = craftingUI.craftingQueueImages[Mathf.Max(0, index - 1)];
                    ItemCraftInfo itemCraftInfo = craftingData.items[i];

                    if (index < craftingUI.craftingQueueImages.Count)
                    {
                        if (previousImage.Item != null && previousImage.Item.Equals(itemCraftInfo.item))
                        {
                            int amount = previousImage.Amount + itemCraftInfo.amount;
                            previousImage.SetAmount(amount.ToString(), amount);
                        }
                        else
                        {
                            currentImage.Initialize(itemCraftInfo.item);
                            currentImage.SetAmount(itemCraftInfo.amount.ToString(), itemCraftInfo.amount);
                            currentImage.gameObject.SetActive(true);
                            index++;
                        }
                    }
                }
            }
        }

        public void Initialize()
        {
            // Panels are rebuilt from scratch, so newly unlocked recipes appear. Each recipe must
            // occur only once in the list, because Dictionary.Add throws on a duplicate key.
            craftingPanels.Clear();
            foreach (Transform child in craftingUI.craftingPane)
            {
                Destroy(child.gameObject);
            }

            foreach (Recipe recipe in _craftingRecipes)
            {
                // Unlocked means every character token and every world token is set. An empty
                // token list counts as unlocked.
                bool unlocked = recipe.characterProgressTokens.All(progress => SingletonBehaviour<GameSave>.Instance.GetProgressBoolCharacter(progress.progressID))
                    && recipe.worldProgressTokens.All(progress => SingletonBehaviour<GameSave>.Instance.GetProgressBoolWorld(progress.progressID));
                if (!unlocked)
                {
                    continue;
                }

                CraftingPanel panel = Instantiate(_craftingPanelPrefab, craftingUI.craftingPane);
                panel.Initialize(this, recipe);

                craftingPanels.Add(recipe, panel);
            }
        }

        public void NeedsRefresh()
        {
            needsRefresh = true;
        }

        public void Refresh()
        {
            foreach (KeyValuePair<Recipe, CraftingPanel> panel in craftingPanels)
            {
                // Re-initializing each panel redraws its have/need counts and resets its Amount to
                // 1.
                panel.Value.Initialize(this, panel.Key);
            }
            needsRefresh = false;
        }

        public void Craft(Recipe recipe, int amount = 1)
        {
            Inventory playerInventory = Player.Instance.Inventory;
            // Nothing is taken or queued unless the whole amount is affordable.
            if (!CanCraft(recipe, amount, playerInventory)) { return; }

            // With an empty queue the time sum restarts. timeStart is set to now only when nothing
            // is scheduled, so new entries added to a running queue keep the existing start time.
            if (craftingData.items.Count <= 0)
            {
                queueTime = 0;
            }
            if (queueTime <= 0)
            {
                craftingData.timeStart = TimeFromDate(SingletonBehaviour<DayCycle>.Instance.Time);
            }
            // Each unit is its own queue entry with its own removed inputs, so the inputs can be
            // refunded per entry.
            for (int i = 0; i < amount; i++)
            {
                List<ItemAmount> inputItems = new List<ItemAmount>();
                foreach (ItemInfo inputInfo in recipe.input)
                {
                    // The removed stacks are kept as the entry's input, so GenerateItem can use
                    // them and CancelCrafting can give them back.
                    List<ItemAmount> items = playerInventory.RemoveItem(inputInfo.item.id, inputInfo.amount);
                    inputItems.AddRange(items);
                }

                Item item = recipe.output.item.GenerateItem(inputItems);
                // The recipe's hours are converted ×60 and then divided by the speed multiplier.
                // For example, 0.25 hours gives 15; a meal with Farming1b gives 11.25, and
                // Mining7b brings that to 9.5625, because the two reductions multiply.
                float craftTime = (recipe.hoursToCraft * 60f) / craftSpeedMultiplier;
                if (recipe.isMeal && SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Farming].GetNode("Farming1b", true))
                {
                    craftTime *= 0.75f;
                }
                if (SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Mining].GetNode("Mining7b", true))
                {
                    craftTime *= 0.85f;
                }

                ItemCraftInfo info = new ItemCraftInfo()
                {
                    item = item,
                    craftTime = craftTime,
                    amount = recipe.output.amount,
                    input = inputItems,
                };

                craftingData.items.Add(info);

                queueTime += info.craftTime;
            }
            // The whole queue is rescheduled from craftingData. Then the panels are redrawn for
            // the reduced inventory, and the new state is saved and sent.
            SetupCraftingQueue();

            Refresh();
            SaveMeta();
            SendNewMeta(meta);
        }

        public void CancelCrafting()
        {
            // Only queued entries hold inputs. Entries with no recorded input return nothing.
            foreach (ItemCraftInfo itemCraftInfo in craftingData.items)
            {
                if (itemCraftInfo.input != null && itemCraftInfo.input.Count > 0)
                {
                    foreach (ItemAmount itemAmount in itemCraftInfo.input)
                    {
                        Player.Instance.Inventory.AddItem(itemAmount.item, itemAmount.amount);
                    }
                }
            }

            // The coroutines are stopped before the lists are cleared, so no pending DelayCraft
            // schedules a tween for a removed entry.
            StopCraftRoutines();

            craftingData.completeItems.Clear();
            craftingData.items.Clear();
            ResetCraftingTable();

            SaveMeta();
            SendNewMeta(meta);
        }

        public bool CanCraft(Recipe recipe, int amount, Inventory inventory)
        {
            // The per-craft amount is multiplied by the number of crafts. For example, 3 wood per
            // craft × 4 crafts needs HasEnough(wood, 12).
            foreach (ItemInfo info in recipe.input)
            {
                if (!inventory.HasEnough(info.item.id, info.amount * amount))
                {
                    return false;
                }
            }

            return true;
        }

        protected void OpenUI()
        {
            // OpenUI subscribes NeedsRefresh and CloseUI unsubscribes it, so the two must stay
            // paired.
            Initialize();
            UIHandler.Instance.OpenUI(ui, transform);

            Inventory inventory = Player.Instance.Inventory;
            inventory.OnInventoryUpdated += NeedsRefresh;
            Refresh();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Only the running timers stop here. craftingData is untouched, so SetupCraftingQueue
            // can later rebuild progress from timeStart.
            StopAllCoroutines();

            foreach (Tween tween in craftTweens)
            {
                tween?.Kill();
            }
            craftTweens.Clear();
        }

        private IEnumerator DelayCraft(float delay, ItemCraftInfo itemCraftInfo)
        {
            Tween newTween = null;
            // A negative delay means the entry is already partly done. With craftTime 30 and delay
            // -10, the sliders start at 1/3 and the tween fires after the remaining 20 seconds.
            if (delay < 0)
            {
                craftingUI.worldProgressSlider.value = -delay / itemCraftInfo.craftTime;
                craftingUI.screenProgressSlider.value = -delay / itemCraftInfo.craftTime;
                newTween = DOVirtual.DelayedCall(itemCraftInfo.craftTime + delay, () =>
                {
                    queueTime -= itemCraftInfo.craftTime;
                    FinishItem(itemCraftInfo);
                    craftTweens.Remove(newTween);
                }, false)
                .OnUpdate(() =>
                {
                    // On each update of the tween, the sliders advance by the elapsed fraction of
                    // craftTime and the animator is kept in its crafting state.
                    craftingUI.worldProgressSlider.gameObject.SetActive(true);
                    craftingUI.worldProgressSlider.value += Time.deltaTime / itemCraftInfo.craftTime;
                    craftingUI.screenProgressSlider.value += Time.deltaTime / itemCraftInfo.craftTime;

                    if (animator != null)
                    {
                        animator.SetBool("Crafting", true);
                    }
                });
                craftTweens.Add(newTween);
            }
            else
            {
                // A positive delay is the time until the earlier entries finish. After that wait,
                // the full craftTime runs.
                yield return new WaitForSeconds(delay);
                newTween = DOVirtual.DelayedCall(itemCraftInfo.craftTime, () =>
                {
                    queueTime -= itemCraftInfo.craftTime;
                    FinishItem(itemCraftInfo);
                    craftTweens.Remove(newTween);
                }, false)
                .OnUpdate(() =>
                {
                    craftingUI.worldProgressSlider.gameObject.SetActive(true);
                    craftingUI.worldProgressSlider.value += Time.deltaTime / itemCraftInfo.craftTime;
                    craftingUI.screenProgressSlider.value += Time.deltaTime / itemCraftInfo.craftTime;

                    if (animator != null)
                    {
                        animator.SetBool("Crafting", true);
                    }
                });
                craftTweens.Add(newTween);
            }
        }

        private void FinishItem(ItemCraftInfo item)
        {
            // The next entry's time is measured from this finish. SetupCraftingQueue relies on
            // timeStart when it rebuilds.
            craftingData.timeStart = TimeFromDate(SingletonBehaviour<DayCycle>.Instance.Time);
            craftingData.completeItems.Add(new ItemAmount() { item = item.item, amount = item.amount });
            craftingData.items.Remove(item);

            SetNotificationBubble(item.item, item.amount);

            craftingUI.worldProgressSlider.value = 0;
            craftingUI.screenProgressSlider.value = 0;
            craftingUI.worldProgressSlider.gameObject.SetActive(false);

            if (animator != null)
            {
                animator.SetBool("Crafting", false);
            }

            // The finished entry is drawn in the bubble and removed from the queue slots.
            SetCraftingQueueImages();
        }

        private void SetNotificationBubble(Item item, int amount)
        {
            CraftingNotificationBubble bubble;
            // An existing bubble for this item ID pulses up to 1.125 times its resting scale over
            // 0.125 s and back over the next 0.125 s.
            if (_bubbles.TryGetValue(item.ID(), out bubble))
            {
                RectTransform bubbleRect = bubble.GetComponent<RectTransform>();
                bubbleRect.DOScale(Vector3.one * 0.6666667f * 1.125f, 0.125f).SetEase(Ease.OutSine);
                bubbleRect.DOScale(Vector3.one * 0.6666667f, 0.125f).SetEase(Ease.InSine).SetDelay(0.125f);
            }
            else
            {
                bubble = Instantiate(_notificationBubblePrefab, craftingUI.notificationContainer.position, craftingUI.notificationContainer.rotation, craftingUI.notificationContainer);
                RectTransform bubbleRect = bubble.GetComponent<RectTransform>();
                // Each new bubble is placed 0.75 units above the previous one. For example, the
                // third bubble sits at y = 1.5.
                bubbleRect.anchoredPosition = new Vector2(0, 0.75f * _bubbles.Count);
                bubbleRect.anchorMax = new Vector2(0.5f, 0);
                bubbleRect.anchorMin = new Vector2(0.5f, 0);
                bubbleRect.pivot = new Vector2(0.5f, 0);

                bubbleRect.localScale = Vector3.one * 0.25f;
                bubbleRect.DOScale(Vector3.one * 0.6666667f, 0.25f).SetEase(Ease.OutBack);

                // The newest bubble is moved to the first sibling position, so it draws behind the
                // older ones.
                bubble.transform.SetAsFirstSibling();

                _bubbles[item.ID()] = bubble;
            }

            bubble.notificationImage.sprite = ItemDatabase.GetItemData(item.ID()).icon;
            bubble.notificationImage.preserveAspect = true;

            // The label sums every completed entry with this ID, not only the amount just
            // finished. For example, entries of 2 and 1 show "x3".
            int bubbleAmount = 0;
            foreach (ItemAmount itemAmount in craftingData.completeItems)
            {
                if (itemAmount.item.ID() == item.ID())
                {
                    bubbleAmount += itemAmount.amount;
                }
            }
            bubble.notificationText.text = "x" + bubbleAmount;
        }

        private void SetupCraftingQueue()
        {
            // Old coroutines, tweens and slider progress are cleared first, so rescheduling never
            // runs two timers for one entry.
            StopCraftRoutines();
            foreach (Tween tween in craftTweens)
            {
                tween?.Kill();
            }
            craftTweens.Clear();
            DisableSliders();

            // diff is the time elapsed since the queue started. Entries whose running total of
            // craft times falls below it are finished at once.
            float diff = TimeFromDate(SingletonBehaviour<DayCycle>.Instance.Time) - craftingData.timeStart;
            float timeStart = craftingData.timeStart;

            float time = 0;
            foreach (ItemAmount itemAmount in craftingData.completeItems)
            {
                SetNotificationBubble(itemAmount.item, itemAmount.amount);
            }
            // The loop iterates over a copy because FinishItem removes from items. At the first
            // unfinished entry, timeStart moves to that entry's start. For example, with start
            // 100, now 145 and entries of 30, the first entry finishes and timeStart becomes 130.
            foreach (ItemCraftInfo itemAmount in craftingData.items.ToList<ItemCraftInfo>())
            {
                time += itemAmount.craftTime;
                if (diff > time)
                {
                    FinishItem(itemAmount);
                }
                else
                {
                    craftingData.timeStart = timeStart + time - itemAmount.craftTime;
                    break;
                }
            }

            queueTime = 0;
            // diff is now measured from the first unfinished entry. Each entry's delay is the sum
            // of the earlier craft times minus diff. Continuing the example (diff 15), the delays
            // are -15 and 15.
            diff = TimeFromDate(SingletonBehaviour<DayCycle>.Instance.Time) - craftingData.timeStart;
            foreach (ItemCraftInfo item in craftingData.items.ToList<ItemCraftInfo>())
            {
                Coroutine routine = StartCoroutine(DelayCraft(queueTime - diff, item));
                craftRoutines.Add(routine);

                queueTime += item.craftTime;
            }

            // The "Finished" trigger fires only when output is waiting and nothing is left to
            // craft.
            if (craftingData.completeItems.Count > 0 && craftingData.items.Count <= 0)
            {
                if (animator != null)
                {
                    animator.SetTrigger("Finished");
                }
            }

            SetCraftingQueueImages();
        }

        private void DisableSliders()
        {
            craftingUI.worldProgressSlider.value = 0;
            craftingUI.screenProgressSlider.value = 0;
            craftingUI.worldProgressSlider.gameObject.SetActive(false);
        }

        private void StopCraftRoutines()
        {
            foreach (Coroutine routine in craftRoutines)
            {
                if (routine != null)
                {
                    StopCoroutine(routine);
                }
            }
            craftRoutines.Clear();
        }

        protected IEnumerator OpenRoutine()
        {
            // The completed list is copied and cleared, then saved and sent, before any pickup
            // spawns, so the same output can't be collected twice.
            opening = true;
            if (animator != null)
            {
                animator.SetTrigger("Collect");
            }

            ResetBubbles();

            List<ItemAmount> completeItems = craftingData.completeItems.ToList<ItemAmount>();
            craftingData.completeItems.Clear();
            SetCraftingQueueImages();
            SaveMeta();
            SendNewMeta(meta);
            for (int i = 0; i < completeItems.Count; i++)
            {
                Item item = completeItems[i].item;
                Pickup.Spawn(transform.position.x + (size.x / 2f) / 6f - 0.125f, transform.position.y, transform.position.z, item, completeItems[i].amount, false, 0.4f, Pickup.BounceAnimation.Normal, 0.3f + (9 - i) * 0.15f, 350, false);

                // Every completed entry adds gold from the GoldPerCraft stat, whatever its amount.
                Player.Instance.AddMoney((int)Player.Instance.GetStat(StatType.GoldPerCraft));
                // Food can spawn one extra leftover copy of the same quality when either chance
                // check paired with its Farming node passes.
                if (item is FoodItem foodItem && 
                (Utilities.Chance(0.1f) && SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Farming].GetNode("Farming5b", true) || 
                Utilities.Chance(0.15f) && SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Farming].GetNode("Farming7b", true)))
                {
                    FoodItem leftover = new FoodItem(foodItem.ID())
                    {
                        Leftovers = true,
                        Quality = foodItem.Quality,
                    };
                    Pickup.Spawn(transform.position.x + (size.x / 2f) / 6f - 0.125f, transform.position.y, transform.position.z, leftover, 1, false, 0.4f, Pickup.BounceAnimation.Normal, 0.3f + (9 - i) * 0.15f, 350, false);
                }

                // The loop waits 0.125 s between entries, so the pickups come out one at a time.
                yield return new WaitForSeconds(0.125f); 
            } 
            opening = false;
        }

        private void ResetBubbles()
        {
            // The loop iterates over a copy because entries are removed from _bubbles while it
            // runs.
            foreach (KeyValuePair<int, CraftingNotificationBubble> kvp in _bubbles.ToList())
            {
                Destroy(kvp.Value.gameObject);
                _bubbles.Remove(kvp.Key);
            }
        }
    }
}
