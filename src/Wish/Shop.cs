/*
 * Fills a merchant panel with buyable rows and handles purchases against the current world's
 * coins, orbs and tickets. ResetShop runs on Start and from the inspector. It clears the panel and
 * adds the merchant table's fixed items that pass their quest and progress gates, then optional
 * relationship-gated extras, then the random loot SaleManager holds for this table. Each row's
 * button captures its own item info and calls a BuyItem overload. The overload checks every
 * required currency before deducting any, then generates the bought items through the item data.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Sirenix.OdinInspector;

namespace Wish
{
    public class Shop : MonoBehaviour
    {
        /// <summary>
        /// Serves both as the key into SaleManager's merchant items and as the source of fixed
        /// items and random tables.
        /// </summary>
        [SerializeField] protected MerchantTable merchantTable;
        [SerializeField] protected BuyableItem _buyableItemPrefab;
        [SerializeField] protected Transform _shopPanel;

        /// <summary>
        /// Turns on the relationship-gated extras at the end of SetStartingItems.
        /// </summary>
        [SerializeField] private bool bernardShop = false;

        void Start()
        {
            ResetShop();
        }

        private void SetStartingItems()
        {
            foreach (ShopItemInfo startingItem in merchantTable.startingItems)
            {
                if (startingItem.item == null)
                {
                    Debug.Log("Missing item on " + gameObject.name);
                    continue;
                }

                // The quest check looks the quest up by its asset's name.
                if (startingItem.requiredQuest != null && !Player.Instance.QuestList.HasQuest(startingItem.requiredQuest.name))
                    continue;

                // Set when any character or world progress flag is false; the item is then
                // skipped.
                bool shouldBreak = false;

                foreach (Progress progress in startingItem.characterProgressIDs)
                {
                    if (!GameSave.Instance.GetProgressBoolCharacter(progress.progressID))
                    {
                        shouldBreak = true;
                        break;
                    }
                }

                foreach (Progress progress in startingItem.worldProgressIDs)
                {
                    if (!GameSave.Instance.GetProgressBoolWorld(progress.progressID))
                    {
                        shouldBreak = true;
                        break;
                    }
                }

                if (shouldBreak)
                    continue;

                SetupBuyableItem(startingItem);
            }

            // Each hard-coded relationship key whose value reaches 40 adds one item with a fixed
            // database id for 4000 gold; a character with no stored value is skipped.
            if (bernardShop)
            {
                if (GameSave.CurrentCharacter.Relationships.TryGetValue("Anne", out float anne) && anne >= 40)
                    SetupBuyableItem(new ShopItemInfo() { amount = 1, item = ItemDatabase.GetItemData(6205), price = 4000 });
                if (GameSave.CurrentCharacter.Relationships.TryGetValue("Catherine", out float catherine) && catherine >= 40)
                    SetupBuyableItem(new ShopItemInfo() { amount = 1, item = ItemDatabase.GetItemData(6212), price = 4000 });
                if (GameSave.CurrentCharacter.Relationships.TryGetValue("Claude", out float claude) && claude >= 40)
                    SetupBuyableItem(new ShopItemInfo() { amount = 1, item = ItemDatabase.GetItemData(6213), price = 4000 });
                if (GameSave.CurrentCharacter.Relationships.TryGetValue("Darius", out float darius) && darius >= 40)
                    SetupBuyableItem(new ShopItemInfo() { amount = 1, item = ItemDatabase.GetItemData(6216), price = 4000 });
                if (GameSave.CurrentCharacter.Relationships.TryGetValue("Donovan", out float donovan) && donovan >= 40)
                    SetupBuyableItem(new ShopItemInfo() { amount = 1, item = ItemDatabase.GetItemData(6206), price = 4000 });
                if (GameSave.CurrentCharacter.Relationships.TryGetValue("Iris", out float iris) && iris >= 40)
                    SetupBuyableItem(new ShopItemInfo() { amount = 1, item = ItemDatabase.GetItemData(6218), price = 4000 });
                if (GameSave.CurrentCharacter.Relationships.TryGetValue("Jun", out float jun) && jun >= 40)
                    SetupBuyableItem(new ShopItemInfo() { amount = 1, item = ItemDatabase.GetItemData(6210), price = 4000 });
                if (GameSave.CurrentCharacter.Relationships.TryGetValue("Kitty", out float kitty) && kitty >= 40)
                    SetupBuyableItem(new ShopItemInfo() { amount = 1, item = ItemDatabase.GetItemData(6214), price = 4000 });
                if (GameSave.CurrentCharacter.Relationships.TryGetValue("Liam", out float liam) && liam >= 40)
                    SetupBuyableItem(new ShopItemInfo() { amount = 1, item = ItemDatabase.GetItemData(6211), price = 4000 });
                if (GameSave.CurrentCharacter.Relationships.TryGetValue("Lucia", out float lucia) && lucia >= 40)
                    SetupBuyableItem(new ShopItemInfo() { amount = 1, item = ItemDatabase.GetItemData(6217), price = 4000 });
                if (GameSave.CurrentCharacter.Relationships.TryGetValue("Lynn", out float lynn) && lynn >= 40)
                    SetupBuyableItem(new ShopItemInfo() { amount = 1, item = ItemDatabase.GetItemData(6204), price = 4000 });
                if (GameSave.CurrentCharacter.Relationships.TryGetValue("Nathaniel", out float nathaniel) && nathaniel >= 40)
                    SetupBuyableItem(new ShopItemInfo() { amount = 1, item = ItemDatabase.GetItemData(6209), price = 4000 });
                if (GameSave.CurrentCharacter.Relationships.TryGetValue("Vaan", out float vaan) && vaan >= 40)
                    SetupBuyableItem(new ShopItemInfo() { amount = 1, item = ItemDatabase.GetItemData(6207), price = 4000 });
                if (GameSave.CurrentCharacter.Relationships.TryGetValue("Wornhardt", out float wornhardt) && wornhardt >= 40)
                    SetupBuyableItem(new ShopItemInfo() { amount = 1, item = ItemDatabase.GetItemData(6215), price = 4000 });
                if (GameSave.CurrentCharacter.Relationships.TryGetValue("Xyla", out float xyla) && xyla >= 40)
                    SetupBuyableItem(new ShopItemInfo() { amount = 1, item = ItemDatabase.GetItemData(6208), price = 4000 });
            }
        }

        /// <summary>
        /// Builds one row. The icon uses GetItem, which for food carries no rolled quality, because
        /// the real item is only generated at purchase. The button passes this exact info to
        /// BuyItem(ShopItemInfo).
        /// </summary>
        private void SetupBuyableItem(ShopItemInfo startingItem)
        {
            BuyableItem buyableItem = Instantiate(_buyableItemPrefab, _shopPanel);
            buyableItem.itemImage.Initialize(startingItem.item.GetItem());
            buyableItem.itemImage.ShopItem = true;
            buyableItem.itemNameTMP.text = startingItem.item.name;
            buyableItem.buyButton.onClick.AddListener(() => BuyItem(startingItem));

            // Shows only one currency, checked in the order orbs, tickets, gold, so a row charging
            // several shows just the first positive one; the text uses TextMeshPro sprite tags by
            // asset name.
            if (startingItem.orbs > 0)
                buyableItem.priceTMP.text = startingItem.orbs + " <sprite=\"orb_icon\" index=0>";
            else if (startingItem.tickets > 0)
                buyableItem.priceTMP.text = startingItem.tickets + " <sprite=\"ticket_icon\" index=0>";
            else
                buyableItem.priceTMP.text = startingItem.price + " <sprite=\"gold_icon\" index=0>";
        }

        public void GenerateRandomItems()
        {
            // Each group SaleManager holds for this table contributes all its loot; null or empty
            // groups are skipped.
            foreach (var lootGroup in SaleManager.Instance.merchantItems[merchantTable])
            {
                if (lootGroup == null || lootGroup.Count <= 0)
                    continue;

                foreach (ShopLoot startingItem in lootGroup)
                {
                    BuyableItem buyableItem = Instantiate(_buyableItemPrefab, _shopPanel);
                    buyableItem.itemImage.Initialize(startingItem.item.GetItem());
                    buyableItem.itemImage.ShopItem = true;
                    buyableItem.itemNameTMP.text = startingItem.item.name;
                    // The named argument selects the overload that charges and grants per unit,
                    // here one unit per click.
                    buyableItem.buyButton.onClick.AddListener(() => BuyItem(startingItem, amount: 1));

                    if (startingItem.orbs > 0)
                        buyableItem.priceTMP.text = startingItem.orbs + " <sprite=\"orb_icon\" index=0>";
                    else if (startingItem.tickets > 0)
                        buyableItem.priceTMP.text = startingItem.tickets + " <sprite=\"ticket_icon\" index=0>";
                    else
                        buyableItem.priceTMP.text = startingItem.price + " <sprite=\"gold_icon\" index=0>";
                }
            }
        }

        [Button]
        public void ResetShop()
        {
            // Destroy is deferred to the end of the frame, so the old rows still exist while the
            // new ones are added.
            foreach (Transform child in _shopPanel)
                Destroy(child.gameObject);

            SetStartingItems();
            GenerateRandomItems();
        }

        /// <summary>
        /// For each random table, rebuilds its candidate list and draws one loot item; its button
        /// buys amount.x units at the listed price through BuyItem(ShopLoot).
        /// </summary>
        private void SetRandomItems()
        {
            foreach (RandomShopTable randomTable in merchantTable.randomShopItems)
            {
                randomTable.GenerateShopItemList();
                ShopLoot startingItem = randomTable.RandomItem();

                BuyableItem buyableItem = Instantiate(_buyableItemPrefab, _shopPanel);
                buyableItem.itemImage.Initialize(startingItem.item.GetItem());
                buyableItem.itemImage.ShopItem = true;
                buyableItem.itemNameTMP.text = startingItem.item.name;
                buyableItem.buyButton.onClick.AddListener(() => BuyItem(startingItem));

                if (startingItem.orbs > 0)
                    buyableItem.priceTMP.text = startingItem.orbs + " <sprite=\"orb_icon\" index=0>";
                else if (startingItem.tickets > 0)
                    buyableItem.priceTMP.text = startingItem.tickets + " <sprite=\"ticket_icon\" index=0>";
                else
                    buyableItem.priceTMP.text = startingItem.price + " <sprite=\"gold_icon\" index=0>";
            }
        }

        private void BuyItem(ShopItemInfo itemInfo)
        {
            // All affordability checks run before anything is deducted, so a failed purchase
            // changes nothing and returns silently; a currency whose cost is zero is not checked.
            if (itemInfo.price > 0 && GameSave.Instance.CurrentWorld.coins < itemInfo.price)
                return;

            if (itemInfo.orbs > 0 && GameSave.Instance.CurrentWorld.orbs < itemInfo.orbs)
                return;

            if (itemInfo.tickets > 0 && GameSave.Instance.CurrentWorld.tickets < itemInfo.tickets)
                return;

            Player.Instance.AddMoney(-itemInfo.price, true);
            Player.Instance.AddOrbs(-itemInfo.orbs);
            Player.Instance.AddTickets(-itemInfo.tickets);

            // GenerateItem is called once for the whole amount, and the price is charged once
            // rather than per unit.
            Player.Instance.Inventory.AddItem(itemInfo.item.GenerateItem(), itemInfo.amount, true);
        }

        private void BuyItem(ShopLoot itemInfo)
        {
            if (itemInfo.price > 0 && GameSave.Instance.CurrentWorld.coins < itemInfo.price)
                return;

            if (itemInfo.orbs > 0 && GameSave.Instance.CurrentWorld.orbs < itemInfo.orbs)
                return;

            if (itemInfo.tickets > 0 && GameSave.Instance.CurrentWorld.tickets < itemInfo.tickets)
                return;

            Player.Instance.AddMoney(-itemInfo.price, true);
            Player.Instance.AddOrbs(-itemInfo.orbs);
            Player.Instance.AddTickets(-itemInfo.tickets);

            // Only the x component of amount is used as the count.
            Player.Instance.Inventory.AddItem(itemInfo.item.GenerateItem(), itemInfo.amount.x, true);

        }

        /// <summary>
        /// Costs scale with amount: price 50 and amount 3 need and deduct 150 coins.
        /// </summary>
        private void BuyItem(ShopLoot itemInfo, int amount)
        {
            if (itemInfo.price > 0 && GameSave.Instance.CurrentWorld.coins < itemInfo.price * amount)
                return;

            if (itemInfo.orbs > 0 && GameSave.Instance.CurrentWorld.orbs < itemInfo.orbs * amount)
                return;

            if (itemInfo.tickets > 0 && GameSave.Instance.CurrentWorld.tickets < itemInfo.tickets * amount)
                return;

            Player.Instance.AddMoney(-itemInfo.price * amount, true);
            Player.Instance.AddOrbs(-itemInfo.orbs * amount);
            Player.Instance.AddTickets(-itemInfo.tickets * amount);

            // GenerateItem runs once per unit, so each unit gets its own roll, such as its own
            // food quality.
            for(int i = 0; i < amount; i++)
                Player.Instance.Inventory.AddItem(itemInfo.item.GenerateItem(), 1, true);
        }
    }
}
