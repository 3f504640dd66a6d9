/*
 * Drives one inventory stack icon: hover tooltips and enlargement, picking up and carrying a stack
 * on the cursor, dropping, swapping, merging and splitting stacks, shift-moving between
 * inventories or the action bar, and right-click consume or equip. The stack on the cursor is
 * shared through Inventory.CurrentItemIcon, and the shown tooltip through the static
 * _currentHoveredIcon, so at most one icon owns the tooltip. An icon with a slot mirrors its item
 * and amount into slot.inventory.Items[slotIndex] through UpdateAmount and clears that entry when
 * removed or picked up. droppedItemThisFrame stops a second pointer-down from acting in the same
 * frame and is cleared at the end of LateUpdate.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Wish
{
    public class ItemIcon : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler
    {

        /// <summary>
        /// The icon whose tooltip is showing; hover exit and disable only hide the tooltip when
        /// they match it.
        /// </summary>
        private static ItemIcon _currentHoveredIcon;
        
        [SerializeField, Header("UI References")]
        private Image _image;
        [SerializeField]
        private Image _rarityBackground;
        
        [SerializeField]
        private TextMeshProUGUI _amountTMP;
        [SerializeField] 
        private Transform _extra;
        public bool Dragging { get; private set; }
        public bool Locked { get; set; } = false;
        public static Inventory ExternalInventory { get; set; }
        public static Inventory PrimaryInventory { get; set; }
        /// <summary>
        /// When true, shift-click and right-click can move stacks across the MoveToAndFromIndex
        /// boundary and equip armor.
        /// </summary>
        public bool MoveToAndFromActionBar { get; set; } = true;
        /// <summary>
        /// Index splitting the action bar from the rest of the inventory for shift-moves; slots
        /// below it count as the bar.
        /// </summary>
        public int MoveToAndFromIndex { get; set; } = 10;
        
        [SerializeField] 
        private Canvas rarityBackgroundCanvas;
        [SerializeField] 
        private Canvas itemImageCanvas;
        [SerializeField] 
        private Canvas amountCanvas;
        [SerializeField] 
        private Canvas extraCanvas;

        public Item item;
        public Slot slot;
        public int slotIndex;
        public int amount;
        /// <summary>
        /// Set by every pick, drop or swap so the click that caused it cannot be handled again
        /// before LateUpdate clears it.
        /// </summary>
        public bool droppedItemThisFrame;

        public UnityAction<PointerEventData, Slot, int> onPointerDown;
        
        private bool _pointerHovering;
        /// <summary>
        /// Non-null while the enlarge tween is active, so Expand, called every hovered frame,
        /// starts it only once.
        /// </summary>
        private Tween expandTween = null;

        /// <summary>
        /// Countdown between repeated one-item transfers while the right button is held;
        /// addMultiplier shortens it as the hold goes on.
        /// </summary>
        private float addItemTimer = 0;
        private float addMultiplier = 1;

        private void LateUpdate()
        {
            // Keeps the tooltip beside the cursor: 20 px right and 12 plus 1.5 times its size up.
            if (_pointerHovering && _currentHoveredIcon == this)
            {
                Expand();
                Tooltip.Instance.transform.position = Input.mousePosition + new Vector3(20, 12 + Tooltip.Instance.Size * 1.5f, 0);
            }

            // Holding right over a stack of the carried item pulls one unit from this icon into
            // the carried one per tick. At 60 fps each transfer lowers the multiplier by about
            // 0.033, so the gap shrinks from 0.075 s toward 0.075 × 0.05 = 0.00375 s, less than a
            // frame.
            if (_pointerHovering && Inventory.CurrentItemIcon && Inventory.CurrentItemIcon != this && Input.GetMouseButton(1) && addItemTimer <= 0 && Inventory.CurrentItemIcon.item.Equals(item))
            {
                Inventory.CurrentItemIcon.AddToIcon(1, this);
                addItemTimer = 0.075f * addMultiplier;
                addMultiplier = Mathf.Clamp(addMultiplier - Time.deltaTime * 2, 0.05f, 1);
            }

            if (Dragging)
            {
                // A carried icon follows the mouse and keeps tooltip ownership even though
                // raycasts to it are off.
                transform.position = Input.mousePosition;
                _currentHoveredIcon = this;
                _pointerHovering = true;
            }

            addItemTimer -= Time.deltaTime;
            
            droppedItemThisFrame = false;
        }

        private void OnDisable()
        {
            if (_currentHoveredIcon == this)
            {
                _pointerHovering = false;
                Tooltip.Instance.gameObject.SetActive(false);
                _currentHoveredIcon = null;
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            _pointerHovering = true;
            
            SetupTooltip();
        }

        /// <summary>
        /// Without the override, a hover is ignored when this icon already owns the tooltip or a
        /// stack is being carried; the override is used after stack changes to refresh the text.
        /// </summary>
        public void SetupTooltip(bool overrideCurrentIcon = false)
        {
            if (!overrideCurrentIcon)
            {
                if ((_currentHoveredIcon != null && _currentHoveredIcon == this) || Inventory.CurrentItemIcon != null)
                {
                    return;
                }
            }
          
            // Items whose id is not in the database get no tooltip.
            if(!ItemDatabase.ValidID(item.ID())) return;
                
            Tooltip.Instance.gameObject.SetActive(true);
            item.GetToolTip(Tooltip.Instance, amount);
            Tooltip.Instance.transform.position = Input.mousePosition + new Vector3(20, 12 + Tooltip.Instance.Size * 1.5f, 0);

            _currentHoveredIcon = this;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Ignores the second click event for an action already done this frame.
            if(droppedItemThisFrame) return;
            
            if (Input.GetMouseButtonDown(1))
            {
                // With cheats on, Ctrl plus right-click sells the whole stack for money, tickets
                // and orbs and clears its slot.
                if (Settings.EnableCheats && Input.GetKey(KeyCode.LeftControl))
                {
                    Player.Instance.AddMoney(item.SellPrice(amount), true);
                    Player.Instance.AddTickets(item.TicketSellPrice(amount));
                    Player.Instance.AddOrbs(item.OrbSellPrice(amount));
                    slot.inventory.RemoveItemAt(slotIndex);
                    return;
                }
                else
                {
                    UseItem useItem = ItemDatabase.GetItemData<ItemData>(item).useItem;
                    // Consuming from the inventory is only allowed when no external inventory is
                    // open.
                    if (useItem && useItem.HasConsume && ExternalInventory == null)
                    {
                        useItem.Consume(slotIndex);
                        return;
                    }
                    else if (useItem && useItem.HasConsumeInActionBar && Player.Instance.CanUseUseItem && slotIndex is >= 0 and <= 10 && !UIHandler.InventoryOpen)
                    {
                        Player.Instance.PlayerInventory.SetActionBarSlot(slotIndex);
                        Player.Instance.UseItem.UseDown1();
                        return;
                    }
                    else if (item is ArmorItem && MoveToAndFromActionBar && ExternalInventory == null)
                    {
                        EquipItem();
                        return;
                    }
                    else if (!Locked)
                    {
                        // Right-click while carrying a different item swaps; with the same item it
                        // takes one unit from this slot into the carried stack and delays repeats
                        // by 0.5 s before LateUpdate takes over.
                        if(Dragging)
                            DropIcon();
                        else if (Inventory.CurrentItemIcon)
                        {
                            if (Inventory.CurrentItemIcon.item.Equals(item))
                            {
                                Inventory.CurrentItemIcon.AddToIcon(1, this); 
                                addItemTimer = 0.5f;
                                addMultiplier = 1;
                            }
                            else
                                SwapItemIcons(Inventory.CurrentItemIcon, this);
                        }
                        else
                        {
                            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                            {
                                MoveBetweenActionBar();
                                return;
                            }
                            else if (item is ArmorItem && MoveToAndFromActionBar && ExternalInventory == null)
                            {
                                EquipItem();
                                return;
                            }
                            else
                                PickupCopyOfIcon();
                        }
                    }
                    // Reached only by branches that did not return; those same branches also raise
                    // onPointerDown below.
                    droppedItemThisFrame = true;
                }
            }
            else if(Input.GetMouseButtonDown(0)) {
                if (Inventory.CurrentItemIcon)
                {
                    if (Inventory.CurrentItemIcon != this)
                    {
                        // Left-click with the same item merges the carried stack into this one, up
                        // to stack limits; a different item swaps unless this icon is locked.
                        if (Inventory.CurrentItemIcon.item.Equals(item))
                        {
                            AddToIcon(Inventory.CurrentItemIcon.amount, Inventory.CurrentItemIcon);
                            return;
                        }
                        if (!Locked)
                            SwapItemIcons(Inventory.CurrentItemIcon, this);
                    }
                    // Returning here skips onPointerDown while a stack is carried, including when
                    // the carried icon is this one.
                    return;
                }
                else if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                {
                    MoveBetweenActionBar();
                }
                else if(!Locked)
                {
                    if(Dragging)
                        DropIcon();
                    else
                        PickupIcon();
                }
                droppedItemThisFrame = true;
            }
            onPointerDown?.Invoke(eventData, slot, slotIndex);
        }

        private void EquipItem()
        {
            ArmorData armorData = ItemDatabase.GetItemData<ArmorData>(item);
            
            ArmorType armorType = armorData.armorType;
            // Armor with quality that counts as visual goes to its armor slot; other armor goes to
            // its vanity slot.
            int equipIndex = armorData.hasQuality && armorData.IsVisualArmor() ? PlayerInventory.GetIndexByArmorType(armorType) : PlayerInventory.GetVanityIndexByArmorType(armorType);

            // Clicking an icon already in its equip slot unequips it by swapping with the first
            // empty slot, regardless of level; otherwise the combat level must meet requiredLevel,
            // and 0 means no requirement.
            if (equipIndex == slotIndex || (armorData.requiredLevel == 0 || SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Combat].level >= armorData.requiredLevel))
            {
                Player.Instance.Inventory.SwapItems(equipIndex, equipIndex == slotIndex ? Player.Instance.Inventory.GetFirstEmptySlot() : slotIndex, out ItemIcon firstIcon, out ItemIcon secondIcon);
                if (firstIcon && secondIcon)
                {
                    secondIcon.SetupTooltip(true);
                }
            }

            // These ids complete the keepsake notification and flag, whether or not the swap
            // happened.
            if (armorData.id is 6202 or 6200 or 6201 or 6203)
            {
                SingletonBehaviour<HelpTooltips>.Instance.CompleteNotification(HelpTooltips.EquippedKeepsake);
                SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("EquippedKeepsake", true);
            }
        }
        
        private void MoveBetweenActionBar()
        {
            // With both an external and a primary inventory set, shift-click moves as much as the
            // other side accepts and removes only that amount, so a partial move leaves the rest
            // here.
            if (!Locked && !Dragging && slot && slot.inventory && ExternalInventory && PrimaryInventory)
            {
                if (slot.inventory == ExternalInventory)
                {
                    if (PrimaryInventory.CanAcceptItem(item, amount, out int amountAdded))
                    {
                        PrimaryInventory.AddItem(item, amountAdded);
                        slot.inventory.RemoveItemAt(slotIndex, amountAdded);
                    }
                }
                else
                {
                    if (ExternalInventory.CanAcceptItem(item, amount, out int amountAdded))
                    {
                        ExternalInventory.AddItem(item, amountAdded);
                        slot.inventory.RemoveItemAt(slotIndex, amountAdded);
                    }
                }
            }
            else if (MoveToAndFromActionBar && !Locked && !Dragging && slot && slot.inventory)
            {
                // The whole stack moves or none does: the slot is cleared only when adding
                // succeeded. Below the boundary, MoveToAndFromIndex is passed as the third
                // positional argument; above it, as toIndex, so the two directions search
                // different ranges.
                if (slotIndex < MoveToAndFromIndex)
                {
                    if (slot.inventory.AddItemToFirstOpenSlotIfPossible(item, amount, MoveToAndFromIndex))
                    {
                        slot.inventory.RemoveItemAt(slotIndex);
                    }
                }
                else if (slotIndex >= MoveToAndFromIndex)
                {
                    if (slot.inventory.AddItemToFirstOpenSlotIfPossible(item, amount, toIndex: MoveToAndFromIndex))
                    {
                        slot.inventory.RemoveItemAt(slotIndex);
                    }
                }
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            _pointerHovering = false;
            
            if (_currentHoveredIcon == this && !Dragging)
            {
                _pointerHovering = false;
                Tooltip.Instance.gameObject.SetActive(false);
                _currentHoveredIcon = null;
                Contract();
            }
        }

        public void Expand()
        {
            if (expandTween == null)
            {
                // The y sign follows the icon's own scale so a flipped icon stays flipped when
                // enlarged.
                expandTween = _image.transform.DOScale(new Vector3(1.25f, 1.25f * Mathf.Sign(transform.localScale.y)), 0.2f).SetEase(Ease.OutCubic);
            }
        }
        public void Contract()
        {
            // Kills any running enlarge so the shrink back to 1 is not overridden.
            expandTween?.Kill();
            expandTween = null;

            _image.transform.DOScale(new Vector3(1, 1 * Mathf.Sign(transform.localScale.y)), 0.2f).SetEase(Ease.OutCubic);
        }

        public void DropIcon()
        {
            if (Inventory.CurrentItemIcon == this)
            {
                Inventory.CurrentItemIcon = null;
                Tooltip.Instance.gameObject.SetActive(false);
            }
            Dragging = false;
            // Raycasts are turned off while carried so clicks reach the icon under the cursor;
            // dropping restores them.
            GetComponent<CanvasGroup>().blocksRaycasts = true;
            Debug.Log("Drop");
            // An icon with no slot stays under its current parent.
            if (slot)
            {
                transform.SetParent(slot.transform);
                transform.localPosition = Vector3.zero;
            }
            _pointerHovering = false;
            _currentHoveredIcon = null;
            droppedItemThisFrame = true;

            // Sorting orders 4-7 in a slot versus 14-17 while carried keep a carried icon drawn
            // above the others.
            rarityBackgroundCanvas.sortingOrder = 4;
            itemImageCanvas.sortingOrder = 5;
            amountCanvas.sortingOrder = 6;
            extraCanvas.sortingOrder = 7;
        }
        public void PickupIcon(bool removeItemFromSlot = true)
        {
            if(Locked) return;
            Inventory.CurrentItemIcon = this;
            SetupTooltip(true);
            Dragging = true;
            transform.SetParent(UIHandler.Instance.transform);
            
            // Callers pass false when the icon never had a slot entry, as with a freshly split
            // copy.
            if(removeItemFromSlot)
                slot?.inventory.Items[slotIndex].RemoveItem();
            Debug.Log("Pickup");
            // Slot is cleared last because the removal above still needs it; index -1 marks a
            // carried icon.
            slot = null;
            slotIndex = -1;
            GetComponent<CanvasGroup>().blocksRaycasts = false;
            droppedItemThisFrame = true;

            rarityBackgroundCanvas.sortingOrder = 14;
            itemImageCanvas.sortingOrder = 15;
            amountCanvas.sortingOrder = 16;
            extraCanvas.sortingOrder = 17;
        }

        public void PlaceCopyOfIcon(int newAmount, Slot newSlot, int newSlotIndex)
        {
            // The copy never exceeds this stack. Example: amount 5 and a request of 8 place 5,
            // leaving 0, so this icon is removed.
            newAmount = Mathf.Min(amount, newAmount);
            if (newAmount <= 0) return;
            ItemIcon newIcon = Instantiate(Prefabs.Instance.ItemIcon, UIHandler.Instance.transform);
            newIcon.Initialize(item, newAmount, newSlot, newSlotIndex);
            // DropIcon parents the copy to its slot, and UpdateAmount then writes its item and
            // amount into that slot's entry.
            newIcon.DropIcon();
            newIcon.UpdateAmount(newIcon.amount);
            droppedItemThisFrame = true;
            amount -= newAmount;
            UpdateOrDeleteIcon();
        }
        public void PickupCopyOfIcon(int amountTaken = 1)
        {
            // Taking is clamped to what the stack holds; taking the last unit removes this icon
            // and clears its slot entry.
            amountTaken = Mathf.Clamp(amountTaken, 0, amount);
            Contract();
            amount -= amountTaken;
            UpdateOrDeleteIcon();
            droppedItemThisFrame = true;
            
            ItemIcon newIcon = Instantiate(Prefabs.Instance.ItemIcon, UIHandler.Instance.transform);
            newIcon.Initialize(item, amountTaken, null, -1);
            newIcon.UpdateAmount(newIcon.amount);
            newIcon.PickupIcon(false);
            // Both icons wait 0.5 s before the held right button starts repeating transfers.
            newIcon.addItemTimer = 0.5f;
            newIcon.addMultiplier = 1;
            
            addItemTimer = 0.5f;
            addMultiplier = 1;
        }

        private void UpdateOrDeleteIcon()
        {
            if (amount <= 0)         RemoveItemIcon();
            else
            {
                UpdateAmount(amount);
                SetupTooltip(true);
            }
        }

        public void AddToIcon(int amountToAdd, ItemIcon givingIcon)
        {
            // Limited by room left in a full stack. Example: stack size 99, amount 95 and an offer
            // of 10 add 4; the slot may lower it further.
            amountToAdd = Mathf.Clamp(amountToAdd, 0, ItemDatabase.GetItemData(item).stackSize - amount);

            if (slot)
            {
                amountToAdd = slot.GetAddAmount(amount, amountToAdd);
            }
            if (amountToAdd <= 0) return;
            
            amount += amountToAdd;
            UpdateAmount(amount);
            // The giver loses exactly what was added and is destroyed at zero.
            givingIcon.amount -= amountToAdd;
            
            givingIcon.Contract();
            SetupTooltip(true);
            if (givingIcon.amount <= 0)
                givingIcon.RemoveItemIcon();
            else
            {
                givingIcon.UpdateAmount(givingIcon.amount);
                // When the giver is still on the cursor, the highlight and tooltip move back to it
                // from this icon.
                if (givingIcon == Inventory.CurrentItemIcon)
                {
                    Contract();
                    givingIcon.Expand();
                    givingIcon.SetupTooltip(true);
                }
            }
        }

        public static void SwapItemIcons(ItemIcon droppedItem, ItemIcon pickedUpIcon)
        {
            // The target slot can veto the swap before anything changes.
            if (pickedUpIcon.slot && !pickedUpIcon.slot.CanSwapIcons(droppedItem))
            {
                return;
            }

            // The slot and index are saved because PickupIcon clears them.
            Slot pickedUpSlot = pickedUpIcon.slot;
            int pickedUpSlotIndex = pickedUpIcon.slotIndex;
            pickedUpIcon.PickupIcon();
            
            droppedItem.slot = pickedUpSlot;
            droppedItem.slotIndex = pickedUpSlotIndex;
            // Writes the dropped item into the slot entry that PickupIcon just emptied.
            droppedItem.UpdateAmount(droppedItem.amount);
            droppedItem.droppedItemThisFrame = true;
            
            pickedUpIcon.droppedItemThisFrame = true;
            
            droppedItem.DropIcon();
            droppedItem.Contract();
            pickedUpIcon.Contract();
            pickedUpIcon.SetupTooltip(true);
        }

        public void RemoveItemIcon()
        {
            // The slot entry is cleared before the object is destroyed so the inventory does not
            // keep a stale item.
            slot?.inventory.Items[slotIndex].RemoveItem();
            Destroy(gameObject);
        }

        public void Initialize(SlotItemData slotItemData)
        {
            Initialize(slotItemData.item, slotItemData.amount, slotItemData.slot, slotItemData.slotNumber);
        }
        
        public void Initialize(Item item, int amount, Slot slot, int slotIndex)
        {
            this.item = item;
            this.amount = amount;
            this.slot = slot;
            this.slotIndex = slotIndex;
            // Fields are set even when the item has no database entry; only the visuals are
            // skipped.
            ItemData itemData = ItemDatabase.GetItemData(item.ID());
            if (!itemData) return;

            _image.sprite = itemData.icon;
            _image.preserveAspect = true;

            // Old extra children are destroyed before the item adds its own.
            foreach (Transform child in _extra.transform)
            {
                Destroy(child.gameObject);
            }
            item.SetupItemIconExtra(_extra);

            if (slot)
            {
                transform.SetParent(slot.transform);
                transform.localPosition = Vector3.zero;
            }

            // A stack of one shows no number.
            _amountTMP.text = amount == 1 ? "" : amount.ToString();
            Sprite background;
            // Rarities without a case, including Common, use the common background.
            switch (itemData.rarity)
            {
                case ItemRarity.Uncommon:
                    background = Prefabs.Instance.uncommonRarityBackground;
                    break;
                case ItemRarity.Rare:
                    background = Prefabs.Instance.rareRarityBackground;
                    break;
                case ItemRarity.Epic:
                    background = Prefabs.Instance.epicRarityBackground;
                    break;
                case ItemRarity.Legendary:
                    background = Prefabs.Instance.legendaryRarityBackground;
                    break;
                default:
                    background = Prefabs.Instance.commonRarityBackground;
                    break;
            }

            _rarityBackground.sprite = background;
            if(slot && slot.inventory)
                slot.inventory.onItemIconInitialized?.Invoke(this);
        }
        
        /// <summary>
        /// Besides the label, writes the item and amount into the slot entry so the inventory data
        /// matches the icon.
        /// </summary>
        public void UpdateAmount(int amount)
        {
            this.amount = amount;
            _amountTMP.text = amount == 1 ? "" : amount.ToString();

            if (slot)
            {
                slot.inventory.Items[slotIndex].item = item;
                slot.inventory.Items[slotIndex].amount = amount;
            }
        }

        private IEnumerator DelayToolTipRoutine()
        {
            yield return null;
            _pointerHovering = true;
        }

        private void SetRarity()
        {
        }
    }
}
