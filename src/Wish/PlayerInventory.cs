/*
 * Runs the local player's inventory UI. It tracks which of ten action-bar slots is selected, using
 * the scroll wheel, number keys or clicks, and pushes that slot's item to the player. Update reads
 * input and refreshes the HUD text. LateUpdate applies any selection or item change through
 * UpdateUseItem, then syncs the equipment slots to the player's animation layers and armor
 * effects, using the currentArmor cache so that equip calls happen when the resolved piece
 * changes. Initialize hooks the UI and inventory events, builds the slot data if needed and resets
 * the selection to slot 0. Gift mode swaps the equipment panel for a gift panel; when the
 * inventory closes, the gift slot's item goes to a callback and is removed.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Wish
{
    public class PlayerInventory : Inventory, IPlayerOwnerInitialized
    {
        // Please note that the entries in the inventory are in fixed slots, so editing this can break old saves
        public const int HAT_INDEX = 50;
        /// <summary>
        /// Each visual armor type pairs a main slot with the next index as its vanity slot. When
        /// the vanity slot holds an item and the toggle is on, that item is drawn instead of the
        /// main one.
        /// </summary>
        public const int HAT_VANITY_INDEX = 51;
        public const int CHEST_INDEX = 52;
        public const int CHEST_VANITY_INDEX = 53;
        public const int GLOVES_INDEX = 54;
        public const int GLOVES_VANITY_INDEX = 55;
        public const int PANTS_INDEX = 56;
        public const int PANTS_VANITY_INDEX = 57;
        public const int BACK_INDEX = 58;
        public const int BACK_VANITY_INDEX = 59;
        /// <summary>
        /// Keepsake, amulet and the two ring slots have no vanity slot; only their armor effects
        /// are applied, never animation layers.
        /// </summary>
        public const int KEEPSAKE_INDEX = 60;
        public const int AMULET_INDEX = 61;
        public const int RING1_INDEX = 62;
        public const int RING2_INDEX = 63;
        /// <summary>
        /// Holds the item staged for gifting; GiveGift passes it to the gift callback and then
        /// empties the slot.
        /// </summary>
        public const int GIFT_INDEX = 64;

        // Main panels, shown by left tabs
        [SerializeField]
        [Header("Panel References")]
        protected List<Transform> _panels = null; // Inv, Skills, Portraits, Quest Log, Map
        /// <summary>
        /// Position in _panels of the open panel; LateUpdate uses it to give the matching tab the
        /// selected sprite.
        /// </summary>
        protected int majorTabIndex;
        [SerializeField] [Header("Action Bar References")]
        protected Transform _actionBarPanel = null;
        [SerializeField]
        protected GameObject _actionBarHighlight = null;
        [SerializeField]
        protected List<ActionBarIcon> _actionBarIcons = null;
        [SerializeField]
        protected List<Transform> _inventoryMajorTabs = null;
        [SerializeField]
        protected Sprite majorTabSelectedImage;
        [SerializeField]
        protected Sprite majorTabUnselectedImage;
        /// <summary>
        /// Read by position as hat, chest, gloves, pants, back (entries 0 to 4) in LateUpdate and
        /// GetArmorID, so at least five toggles are needed.
        /// </summary>
        [SerializeField]
        protected List<VisibilityToggle> visibilityToggles = new List<VisibilityToggle>();

        // Total stats
        [SerializeField]
        protected TextMeshProUGUI _coinsTMP = null;
        [SerializeField]
        protected TextMeshProUGUI _orbsTMP = null;
        [SerializeField]
        protected TextMeshProUGUI _ticketsTMP = null;
        [SerializeField]
        protected TextMeshProUGUI _attackTMP = null;
        [SerializeField]
        protected TextMeshProUGUI _defTMP = null;

        [SerializeField]
        protected ItemImage spell1Image, spell2Image;

        [SerializeField]
        protected GameObject equipmentPanel, giftingPanel;

        protected Player _player;

        /// <summary>
        /// Selected action-bar slot, 0 to 9. It doubles as an index into Items because
        /// SetUpInventoryData collects the action-bar slots first.
        /// </summary>
        protected int _index;
        /// <summary>
        /// Slot last applied by UpdateUseItem; -1 means none, which forces the next UpdateUseItem
        /// to run.
        /// </summary>
        protected int _prevIndex = -1;
        /// <summary>
        /// ID of the item last sent to the player; a mismatch with the selected slot's current item
        /// triggers a refresh.
        /// </summary>
        protected int _item;
        public UnityAction<int> playerUpdatedUseItem;
        private UnityAction<Item> _onGiveGift;
        /// <summary>
        /// Last armor applied per (type, occurrence) key, where the second part separates the two
        /// ring slots (0 and 1) and is 0 for every other type. A null value means the piece was
        /// unequipped.
        /// </summary>
        private Dictionary<(ArmorType, int), ArmorData> currentArmor = new Dictionary<(ArmorType, int), ArmorData>();
        public bool GiftMode { get; private set; }

        public Transform ActionBar { get { return _actionBarPanel; } }
        public int Item { get { return _item; } }

        /// <summary>
        /// Checks only the main hat slot, ignoring the vanity slot and the visibility toggle; false
        /// when the slot's item has no armor data.
        /// </summary>
        public bool HasHelmet { get { 
                var items = Items[HAT_INDEX];
                ArmorData data = ItemDatabase.GetItemData<ArmorData>(items.item);
                return data && data.clothingLayerData.HatHair == HatType.Helmet; 
            }
        }
        public bool HasHat {
            get {
                var items = Items[HAT_INDEX];
                ArmorData data = ItemDatabase.GetItemData<ArmorData>(items.item);
                return data && data.clothingLayerData.HatHair == HatType.Hat;
            }
        }
        /// <summary>
        /// Finds the owning Player up the hierarchy; Initialize later replaces it with
        /// Player.Instance.
        /// </summary>
        protected virtual void Awake()
        {
            _player = GetComponentInParent<Player>();
        }

        /// <summary>
        /// Sets Locked on every ItemIcon, inactive ones included. On lock, the click handler is
        /// removed before it is added, so repeated locks leave one subscription instead of stacking
        /// copies; unlocking only removes it.
        /// </summary>
        protected void LockIcons(bool locked)
        {
            foreach (ItemIcon icon in GetComponentsInChildren<ItemIcon>(true))
            {
                icon.Locked = locked;
                if (locked)
                {
                    icon.onPointerDown = (UnityAction<PointerEventData, Slot, int>)Delegate.Remove(icon.onPointerDown, new UnityAction<PointerEventData, Slot, int>(SetIndexOnClick));
                    icon.onPointerDown = (UnityAction<PointerEventData, Slot, int>)Delegate.Combine(icon.onPointerDown, new UnityAction<PointerEventData, Slot, int>(SetIndexOnClick));
                }
                else
                {
                    icon.onPointerDown = (UnityAction<PointerEventData, Slot, int>)Delegate.Remove(icon.onPointerDown, new UnityAction<PointerEventData, Slot, int>(SetIndexOnClick));
                }
            }
        }

        /// <summary>
        /// Only action-bar slots 0 to 9 change the selection; clicks on other slots are ignored,
        /// and LateUpdate applies the new index.
        /// </summary>
        public void SetIndexOnClick(PointerEventData data, Slot slot, int slotIndex)
        {
            if (slotIndex >= 0 && slotIndex <= 9)
            {
                _index = slotIndex;
            }
        }

        /// <summary>
        /// Runs on every inventory change: icons are locked while the inventory UI is closed and
        /// unlocked while it is open.
        /// </summary>
        private void UpdateActionBar()
        {
            if (!UIHandler.InventoryOpen)
            {
                LockIcons(locked: true);
            }
            else
            {
                LockIcons(locked: false);
            }
        }

        protected void Update()
        {
            // Only the owning player reads input and refreshes the HUD and equipment.
            if (!_player || !_player.IsOwner)
            {
                return;
            }

            // Selection changes need input enabled, the swap button not disabled and action-bar
            // changes allowed.
            if (PlayerInput.AllowInput && !PlayerInput.DisabledButtons.ContainsKey(Button.SwapActionbar) && PlayerInput.AllowChangeActionBarItem)
            {
                // Scrolling up picks the previous slot and scrolling down the next, both reduced
                // through Utilities.Mod with 10; the wheel is ignored while the inventory is open.
                if (!UIHandler.InventoryOpen && Input.GetAxis("Mouse ScrollWheel") > 0f)
                {
                    _index = Utilities.Mod(_index - 1, 10);
                }
                if (!UIHandler.InventoryOpen && Input.GetAxis("Mouse ScrollWheel") < 0f)
                {
                    _index = Utilities.Mod(_index + 1, 10);
                }
                // Keys 1 to 9 select slots 0 to 8 and key 0 selects slot 9. If several keys are
                // held, the later check wins. Unlike the wheel, these keys also work with the
                // inventory open.
                if (Input.GetKey(KeyCode.Alpha1))
                {
                    _index = 0;
                }
                if (Input.GetKey(KeyCode.Alpha2))
                {
                    _index = 1;
                }
                if (Input.GetKey(KeyCode.Alpha3))
                {
                    _index = 2;
                }
                if (Input.GetKey(KeyCode.Alpha4))
                {
                    _index = 3;
                }
                if (Input.GetKey(KeyCode.Alpha5))
                {
                    _index = 4;
                }
                if (Input.GetKey(KeyCode.Alpha6))
                {
                    _index = 5;
                }
                if (Input.GetKey(KeyCode.Alpha7))
                {
                    _index = 6;
                }
                if (Input.GetKey(KeyCode.Alpha8))
                {
                    _index = 7;
                }
                if (Input.GetKey(KeyCode.Alpha9))
                {
                    _index = 8;
                }
                if (Input.GetKey(KeyCode.Alpha0))
                {
                    _index = 9;
                }
            }
            // The highlight follows the selected icon, and that icon is re-expanded every frame.
            _actionBarHighlight.transform.position = _actionBarIcons[_index].transform.position;
            if (_actionBarIcons[_index].ItemImage != null)
            {
                _actionBarIcons[_index].ItemImage.Expand();
            }

            // Currency totals come from the current world save, while attack and defense come from
            // Player.Instance, truncated to int.
            _coinsTMP.text = SingletonBehaviour<GameSave>.Instance.CurrentWorld.coins.ToString();
            _orbsTMP.text = SingletonBehaviour<GameSave>.Instance.CurrentWorld.orbs.ToString();
            _ticketsTMP.text = SingletonBehaviour<GameSave>.Instance.CurrentWorld.tickets.ToString();
            _attackTMP.text = ((int)Player.Instance.GetStat(StatType.AttackDamage)).ToString();
            _defTMP.text = ((int)Player.Instance.GetStat(StatType.Defense)).ToString();
        }

        /// <summary>
        /// Unity runs LateUpdate after Update, so a selection picked this frame is applied within
        /// the same frame.
        /// </summary>
        private void LateUpdate()
        {
            if (!_player || !_player.IsOwner)
            {
                return;
            }
            if (_prevIndex != _index)
            {
                UpdateUseItem();
            }
            // Also refreshes when the selected slot's item changed without the selection changing.
            if (Items[_index].item.ID() != _item)
            {               
                UpdateUseItem();
            }
            // With a toggle on, the vanity index is passed and EquipArmor draws its item if there
            // is one, falling back to the main slot; with the toggle off, the piece is unequipped.
            EquipArmor(HAT_INDEX, visibilityToggles[0].Visible ? HAT_VANITY_INDEX : HAT_INDEX, visibilityToggles[0].Visible, ArmorType.Hat);
            EquipArmor(CHEST_INDEX, visibilityToggles[1].Visible ? CHEST_VANITY_INDEX : CHEST_INDEX, visibilityToggles[1].Visible, ArmorType.Chest);
            EquipArmor(GLOVES_INDEX, visibilityToggles[2].Visible ? GLOVES_VANITY_INDEX : GLOVES_INDEX, visibilityToggles[2].Visible, ArmorType.Gloves);
            EquipArmor(PANTS_INDEX, visibilityToggles[3].Visible ? PANTS_VANITY_INDEX : PANTS_INDEX, visibilityToggles[3].Visible, ArmorType.Pants);
            EquipArmor(BACK_INDEX, visibilityToggles[4].Visible ? BACK_VANITY_INDEX : BACK_INDEX, visibilityToggles[4].Visible, ArmorType.Back);
            // Both rings share ArmorType.Ring, so the third argument keys them separately in
            // currentArmor.
            EquipNonVisualArmor(RING1_INDEX, ArmorType.Ring, 0);
            EquipNonVisualArmor(RING2_INDEX, ArmorType.Ring, 1);
            EquipNonVisualArmor(AMULET_INDEX, ArmorType.Amulet);
            EquipNonVisualArmor(KEEPSAKE_INDEX, ArmorType.Keepsake);
            // Tabs are matched to panels by position; each tab's first child image gets the
            // selected or unselected sprite and is resized to it.
            for (int i = 0; i < _inventoryMajorTabs.Count; i++)
            {
                var img = _inventoryMajorTabs[i].GetChild(0).GetComponent<Image>();
                img.sprite = majorTabIndex == i ? majorTabSelectedImage : majorTabUnselectedImage;
                img.SetNativeSize();
            }
        }

        /// <summary>
        /// Unlike SetIndex, this applies the new slot to the player right away instead of waiting
        /// for LateUpdate.
        /// </summary>
        public void SetActionBarSlot(int index)
        {
            _index = index;
            UpdateUseItem();
        }
        /// <summary>
        /// Action-bar slots are added before inventory-panel slots, so slot numbers 0 to 9 are the
        /// action bar. The index constants point into this same ordering, so reordering slots in
        /// the hierarchy changes which slot each constant refers to.
        /// </summary>
        protected override void SetUpInventoryData()
        {
            Items = new List<SlotItemData>();
            List<Slot> slots = new List<Slot>();
            slots.AddRange(_actionBarPanel.GetComponentsInChildren<Slot>(true).ToList());
            slots.AddRange(_inventoryPanel.GetComponentsInChildren<Slot>(true).ToList());
            _slots = slots.ToArray();
            for (int i = 0; i < _slots.Length; i++)
            {
                _slots[i].slotNumber = i;
                // Every slot starts with an empty NormalItem and amount 0 before the starting
                // items are added.
                Items.Add(new SlotItemData(new NormalItem(), 0, i, _slots[i]));
            }
            foreach (ItemInfo itemInfo in _startingItems)
            {
                if (itemInfo != null)
                {
                    AddItem(itemInfo.item.id, itemInfo.amount);
                }
            }
            // Set before the toggles initialize; Initialize skips this whole setup once it is
            // true.
            _initialized = true;
            foreach (var visibilityToggle in visibilityToggles)
            {
                visibilityToggle.Intialize();
            }
        }

        /// <summary>
        /// Returns early when neither the slot nor its item ID changed. Otherwise it contracts the
        /// previous icon, expands the new one, tells the player the item and slot to use, notifies
        /// listeners for the owner, and records both values. The range checks cover _prevIndex
        /// being -1 after Initialize.
        /// </summary>
        private void UpdateUseItem()
        {
            if ((_prevIndex == _index) && Items[_index].item.ID() == _item)
            {
                return;
            }
            if (_prevIndex >= 0 && _prevIndex < _actionBarIcons.Count && _actionBarIcons[_prevIndex].ItemImage != null)
            {
                _actionBarIcons[_prevIndex].ItemImage.Contract();
            }
            if (_index >= 0 && _index < _actionBarIcons.Count && _actionBarIcons[_index].ItemImage != null)
            {
                _actionBarIcons[_index].ItemImage.Expand();
            }

            _player.SetUseItem((ushort)(Items[_index].item.ID()), _index);
            if (_player.IsOwner)
            {
                playerUpdatedUseItem?.Invoke(Items[_index].item.ID());
            }
            _item = Items[_index].item.ID();
            _prevIndex = _index;
        }

        public void SetIndex(int index)
        {
            _index = index;
        }

        /// <summary>
        /// GiveGift subscribes to the close event only on the switch into gift mode, so entering
        /// twice does not subscribe twice. The callback is replaced on every call, with null when
        /// leaving.
        /// </summary>
        public void SetGiftingMode(bool active, UnityAction<Item> onGiveGift = null)
        {
            equipmentPanel.SetActive(!active);
            giftingPanel.SetActive(active);
            _onGiveGift = onGiveGift;
            if (!GiftMode & active)
            {
                UIHandler.OnInventoryClosed += GiveGift;
            }
            GiftMode = active;
        }

        /// <summary>
        /// Runs when the inventory closes. The callback gets the gift slot's item before it is
        /// removed, then the handler unsubscribes itself and gift mode ends.
        /// </summary>
        private void GiveGift()
        {
            _onGiveGift?.Invoke(Items[GIFT_INDEX].item);
            RemoveItemAt(GIFT_INDEX);
            UIHandler.OnInventoryClosed -= GiveGift;
            SetGiftingMode(false);
        }

        /// <summary>
        /// Sums one stat over the nine equipment slots; vanity slots and the gift slot add nothing.
        /// Example: a hat giving 3 and a ring giving 2 defense total 5, each already scaled by its
        /// quality multiplier.
        /// </summary>
        public float GetStat(StatType stat)
        {
            return 0 + GetStatValueFromSlot(HAT_INDEX, stat)
                + GetStatValueFromSlot(CHEST_INDEX, stat)
                + GetStatValueFromSlot(PANTS_INDEX, stat)
                + GetStatValueFromSlot(GLOVES_INDEX, stat)
                + GetStatValueFromSlot(BACK_INDEX, stat)
                + GetStatValueFromSlot(AMULET_INDEX, stat)
                + GetStatValueFromSlot(RING1_INDEX, stat)
                + GetStatValueFromSlot(RING2_INDEX, stat)
                + GetStatValueFromSlot(KEEPSAKE_INDEX, stat);
        }

        /// <summary>
        /// Non-armor items and armor with no stats give 0. Otherwise the first stat entry of the
        /// requested type is scaled by the item's quality multiplier.
        /// </summary>
        public float GetStatValueFromSlot(int slotIndex, StatType stat)
        {
            var armorToCheck = Items[slotIndex].item as ArmorItem;
            if (armorToCheck != null)
            {
                var armorData = ItemDatabase.GetItemData<ArmorData>(armorToCheck.id);
                if (armorData != null && armorData.stats != null && armorData.stats.Count > 0)
                {
                    return armorData.stats.FirstOrDefault(stat1 => stat1.statType == stat).value * ArmorData.QualityStatValueMultiplier(armorToCheck.Quality);
                }
            }
            return 0;
        }

        /// <summary>
        /// Icons are locked after loading, matching the closed-inventory state.
        /// </summary>
        public void LoadPlayerInventory()
        {
            LoadInventory(SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Items);
            LockIcons(true);
        }

        public void SavePlayerInventory()
        {
            SingletonBehaviour<GameSave>.Instance.SavePlayerInventory();
        }

        /// <summary>
        /// Rings always map to the first ring slot; types with no case give -1.
        /// </summary>
        public static int GetIndexByArmorType(ArmorType armorType)
        {
            switch (armorType)
            {
                case ArmorType.Chest:
                    return CHEST_INDEX;
                case ArmorType.Pants:
                    return PANTS_INDEX;
                case ArmorType.Gloves:
                    return GLOVES_INDEX;
                case ArmorType.Hat:
                    return HAT_INDEX;
                case ArmorType.Back:
                    return BACK_INDEX;
                case ArmorType.Keepsake:
                    return KEEPSAKE_INDEX;
                case ArmorType.Ring:
                    return RING1_INDEX;
                case ArmorType.Amulet:
                    return AMULET_INDEX;
            }
            return -1;
        }
        /// <summary>
        /// Types without a vanity slot return their main slot, so GetArmorID's vanity check reads
        /// the same slot twice for them.
        /// </summary>
        public static int GetVanityIndexByArmorType(ArmorType armorType)
        {
            switch (armorType)
            {
                case ArmorType.Chest:
                    return CHEST_VANITY_INDEX;
                case ArmorType.Pants:
                    return PANTS_VANITY_INDEX;
                case ArmorType.Gloves:
                    return GLOVES_VANITY_INDEX;
                case ArmorType.Hat:
                    return HAT_VANITY_INDEX;
                case ArmorType.Back:
                    return BACK_VANITY_INDEX;
                case ArmorType.Keepsake:
                    return KEEPSAKE_INDEX;
                case ArmorType.Ring:
                    return RING1_INDEX;
                case ArmorType.Amulet:
                    return AMULET_INDEX;
            }
            return -1;
        }
        /// <summary>
        /// Applies an armor ID to any given animation layers: it equips the piece when the ID
        /// resolves to armor data and otherwise clears that armor type. It neither calls the data's
        /// own EquipArmor nor touches currentArmor.
        /// </summary>
        public void EquipArmor(PlayerAnimationLayers layers, ArmorType armorType, int armorID)
        {
            var data = ItemDatabase.GetItemData<ArmorData>(armorID);
            if (data)
            {
                layers.EquipArmor(data);
            }
            else
            {
                layers.UnequipArmor(armorType);
            }
        }

        /// <summary>
        /// Returns 0 for a visual type whose toggle is off. Otherwise it returns the vanity slot's
        /// ID when non-zero, else the main slot's; for example, chest 12 with an empty vanity slot
        /// gives 12. Rings read only the first ring slot.
        /// </summary>
        public ushort GetArmorID(ArmorType armorType)
        {
            switch (armorType)
            {
                case ArmorType.Hat:
                    if (!visibilityToggles[0].Visible) return 0;
                    break;
                case ArmorType.Chest:
                    if (!visibilityToggles[1].Visible) return 0;
                    break;
                case ArmorType.Gloves:
                    if (!visibilityToggles[2].Visible) return 0;
                    break;
                case ArmorType.Pants:
                    if (!visibilityToggles[3].Visible) return 0;
                    break;
                case ArmorType.Back:
                    if (!visibilityToggles[4].Visible) return 0;
                    break;
            }
            int index = GetIndexByArmorType(armorType);
            int vanityIndex = GetVanityIndexByArmorType(armorType);
            return (ushort)(Items[vanityIndex].item.ID() != 0 ? Items[vanityIndex].item.ID() : Items[index].item.ID());
        }

        /// <summary>
        /// Compares the resolved piece with the cache, so layer changes and the data's equip
        /// effects run only when the piece changes. An empty slot undoes the cached piece once and
        /// then stores null.
        /// </summary>
        private void EquipArmor(int index, int vanityIndex, bool visible, ArmorType armorType)
        {
            if (!visible)
            {
                _player.AnimationLayers.UnequipArmor(armorType);
                // Hidden pieces are taken off the layers each frame and the cache is cleared, so
                // showing them again re-equips them.
                currentArmor[(armorType, 0)] = null;
                return;
            }
            var equipVanity = Items[vanityIndex].item.ID() != 0;
            ArmorData data = equipVanity ? ItemDatabase.GetItemData<ArmorData>(Items[vanityIndex].item) : ItemDatabase.GetItemData<ArmorData>(Items[index].item);
            if (data)
            {
                if (currentArmor.TryGetValue((armorType, 0), out ArmorData value)){
                    if (value != data)
                    {
                        _player.AnimationLayers.EquipArmor(data);
                        data.EquipArmor(_player);
                        // Stored under the data's own armor type, which matches the slot's type
                        // when the right kind of armor is in the slot.
                        currentArmor[(data.armorType, 0)] = data;
                    }
                } else
                {
                    _player.AnimationLayers.EquipArmor(data);
                    data.EquipArmor(_player);
                    currentArmor[(data.armorType, 0)] = data;
                }
            } else
            {
                if (currentArmor.TryGetValue((armorType, 0), out ArmorData value))
                {
                    if (value)
                    {
                        _player.AnimationLayers.UnequipArmor(armorType);
                        value.UnequipArmor(_player);
                    }
                } else
                {
                    // With no cache entry yet, such as on the first frame, the layers are cleared
                    // as a baseline.
                    _player.AnimationLayers.UnequipArmor(armorType);
                }
                currentArmor[(armorType, 0)] = null;
            }
        }

        /// <summary>
        /// Uses the same caching as EquipArmor but applies only the data's equip and unequip
        /// effects; count keys the two ring slots apart.
        /// </summary>
        private void EquipNonVisualArmor(int index, ArmorType armorType, int count = 0)
        {
            ArmorData data = ItemDatabase.GetItemData<ArmorData>(Items[index].item);
            if (data)
            {
                if (!currentArmor.TryGetValue((armorType, count), out ArmorData value) || value != data)
                {
                    data.EquipArmor(_player);
                    currentArmor[(data.armorType, count)] = data;
                }
            } else
            {
                if (currentArmor.TryGetValue((armorType, count), out ArmorData value))
                {
                    if (value)
                    {
                        value.UnequipArmor(_player);
                    }
                }
                currentArmor[(armorType, count)] = null;
            }
        }

        /// <summary>
        /// Icons 0 to 9 show the key names bound to the ten slot buttons; any further icons show no
        /// hotkey.
        /// </summary>
        private void SetActionBarHotKeys()
        {
            for (int i = 0; i < _actionBarIcons.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        _actionBarIcons[i].SetActionBarHotKey(PlayerInput.ButtonName(Button.InventorySlot1));
                        continue;
                    case 1:
                        _actionBarIcons[i].SetActionBarHotKey(PlayerInput.ButtonName(Button.InventorySlot2));
                        continue;
                    case 2:
                        _actionBarIcons[i].SetActionBarHotKey(PlayerInput.ButtonName(Button.InventorySlot3));
                        continue;
                    case 3:
                        _actionBarIcons[i].SetActionBarHotKey(PlayerInput.ButtonName(Button.InventorySlot4));
                        continue;
                    case 4:
                        _actionBarIcons[i].SetActionBarHotKey(PlayerInput.ButtonName(Button.InventorySlot5));
                        continue;
                    case 5:
                        _actionBarIcons[i].SetActionBarHotKey(PlayerInput.ButtonName(Button.InventorySlot6));
                        continue;
                    case 6:
                        _actionBarIcons[i].SetActionBarHotKey(PlayerInput.ButtonName(Button.InventorySlot7));
                        continue;
                    case 7:
                        _actionBarIcons[i].SetActionBarHotKey(PlayerInput.ButtonName(Button.InventorySlot8));
                        continue;
                    case 8:
                        _actionBarIcons[i].SetActionBarHotKey(PlayerInput.ButtonName(Button.InventorySlot9));
                        continue;
                    case 9:
                        _actionBarIcons[i].SetActionBarHotKey(PlayerInput.ButtonName(Button.InventorySlot10));
                        continue;
                    default:
                        _actionBarIcons[i].SetActionBarHotKey(string.Empty);
                        continue;
                }
            }
        }

        public void Initialize()
        {
            _player = Player.Instance;
            // Opening the inventory unlocks the icons and closing it locks them.
            UIHandler.OnInventoryOpened = (UnityAction)Delegate.Combine(UIHandler.OnInventoryOpened, new UnityAction(delegate
            {
                LockIcons(false);
            }));
            UIHandler.OnInventoryClosed = (UnityAction)Delegate.Combine(UIHandler.OnInventoryClosed, new UnityAction(delegate
            {
                LockIcons(true);
            }));
            if (!_initialized)
            {
                SetUpInventoryData();
            }
            // Any inventory change re-applies the lock state and re-checks the used item.
            OnInventoryUpdated = (UnityAction)Delegate.Combine(OnInventoryUpdated, new UnityAction(UpdateActionBar));
            OnInventoryUpdated = (UnityAction)Delegate.Combine(OnInventoryUpdated, new UnityAction(UpdateUseItem));
            OnAddedItem = (UnityAction<int>)Delegate.Combine(OnAddedItem, new UnityAction<int>(delegate (int x)
            {
                // Adding an item whose ID falls in either listed range sets the character's
                // ObtainedWeapon flag and raises the player's weapon event.
                if (x >= 201 && x <= 205 || x >= 4000 && x <= 4004)
                {
                    SingletonBehaviour<GameSave>.Instance.SetProgressBoolCharacter("ObtainedWeapon", true);
                    Player.OnObtainedWeapon?.Invoke();
                }
            }));

            // The highlight is placed from the old _index before it resets to 0; Update moves it
            // every frame afterwards.
            _actionBarHighlight.transform.position = _actionBarIcons[_index].transform.position;
            UpdateActionBar();
            _index = 0;
            // A value of -1 makes the following UpdateUseItem apply slot 0 even if the item ID
            // matches _item.
            _prevIndex = -1;
            SetActionBarHotKeys();
            UpdateUseItem();
            OpenMajorPanel(0, playSound: false);
            RefreshSpellImages();
        }

        public void RefreshSpellImages()
        {
            // Does nothing before slot setup; a spell ID of 0 clears that image.
            if (!_initialized) { return; }
            spell1Image.Initialize(Player.Instance.Spell1Item == 0 ? null : ItemDatabase.GetItemData(Player.Instance.Spell1Item).GetItem());
            spell2Image.Initialize(Player.Instance.Spell2Item == 0 ? null : ItemDatabase.GetItemData(Player.Instance.Spell2Item).GetItem());
        }

        /// <summary>
        /// Opens the given panel without the sound and leaves gift mode.
        /// </summary>
        public void EnableInventory(int majorPanel = 0)
        {
            OpenMajorPanel(majorPanel, false);
            SetGiftingMode(false);
        }

        /// <summary>
        /// Only the panel at panelIndex stays active. An out-of-range index hides all of them but
        /// still sets majorTabIndex.
        /// </summary>
        public void OpenMajorPanel(int panelIndex, bool playSound = true)
        {
            for (int i = 0; i < _panels.Count; i++)
            {
                _panels[i].gameObject.SetActive(i == panelIndex);
            }
            majorTabIndex = panelIndex;

            if (playSound)
            {
                AudioManager.Instance.PlayOneShot(SingletonBehaviour<Prefabs>.Instance.changeTabsSound, Player.Instance.GraphicsPosition, 0.25f);
            }
        }

        /// <summary>
        /// One-argument overload that always plays the tab sound.
        /// </summary>
        public void OpenMajorPanel(int panelIndex)
        {
            OpenMajorPanel(panelIndex, playSound: true);
        }

        /// <summary>
        /// These checks depend on the panel order in _panels; IsSettingsOpen reads index 6, so the
        /// list needs at least seven entries.
        /// </summary>
        public bool IsMapOpen()
        {
            return _panels[4].gameObject.activeInHierarchy;
        }

        public bool IsSkillTreeOpen()
        {
            return _panels[1].gameObject.activeInHierarchy;
        }

        public bool IsRelationshipPanelOpen()
        {
            return _panels[2].gameObject.activeInHierarchy;
        }

        public bool IsQuestLogOpen()
        {
            return _panels[3].gameObject.activeInHierarchy;
        }

        public bool IsSettingsOpen()
        {
            return _panels[6].gameObject.activeInHierarchy;
        }
    }
}
