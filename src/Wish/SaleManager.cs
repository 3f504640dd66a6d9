/*
 * Builds randomized shop stock from merchant tables. Merchant stock is rolled for every table at
 * Awake and on ResetShops, as one list for each random sub-table. Single sale slots are rolled
 * lazily for each SaleType by GetShopItem and cached until the next reset. Draws are weighted by
 * each ShopLoot's chance and use only entries whose character and world progress flags are all set
 * in GameSave, so GenerateShopItemList must run before any draw.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Sirenix.OdinInspector;

namespace Wish{
    public class SaleManager : SingletonBehaviour<SaleManager>
    {
        /// <summary>
        /// Eight cached slots per SaleType, filled lazily. A null slot is either not yet rolled or
        /// had nothing viable to roll.
        /// </summary>
        Dictionary<SaleType, List<ShopLootAmount>> shopItems = new Dictionary<SaleType, List<ShopLootAmount>>();

        /// <summary>
        /// For each merchant table, one stock list per entry of its randomShopItems, in the same
        /// order.
        /// </summary>
        [HideInInspector]
        public Dictionary<MerchantTable, List<List<ShopLoot>>> merchantItems = new Dictionary<MerchantTable, List<List<ShopLoot>>>(); 

        /// <summary>
        /// GenerateRandomItems uses only the first random sub-table of each sale table.
        /// </summary>
        public Dictionary<SaleType, MerchantTable> saleTables;

        public List<MerchantTable> merchantTables;

        private void Awake()
        {
            ResetShops();
        }

        /// <summary>
        /// Logs one line per item with its buy price, tickets and orbs and its three sell prices.
        /// Sources are read in order: the database, then rolled merchant stock, then starting
        /// items, then every random-table entry. A later source overwrites the buy values but keeps
        /// the sell values from the database. Items missing from the database show zero sell
        /// prices.
        /// </summary>
        void DebugPrices()
        {
            Dictionary<ItemData, (float, float, float, float, float, float)> debugDictionary = new Dictionary<ItemData, (float, float, float, float, float, float)>();
            
            foreach(ItemData item in ItemDatabase.items)
            {
                if(item == null)
                    continue;
                
                if(debugDictionary.TryGetValue(item, out (float, float, float, float, float, float) info))
                {
                    debugDictionary[item] = (info.Item1, info.Item2, info.Item3, item.sellPrice, item.ticketSellPrice, item.orbsSellPrice);
                }
                else
                {
                    debugDictionary[item] = (0, 0, 0, item.sellPrice, item.ticketSellPrice, item.orbsSellPrice);
                }
            }
            foreach(List<List<ShopLoot>> shopLists in merchantItems.Values)
            {
                foreach(List<ShopLoot> shopList in shopLists)
                {
                    foreach(ShopLoot shopLoot in shopList)
                    {
                        if(debugDictionary.TryGetValue(shopLoot.item, out (float, float, float, float, float, float) info))
                        {
                            debugDictionary[shopLoot.item] = (shopLoot.price, shopLoot.tickets, shopLoot.orbs, info.Item4, info.Item5, info.Item6);
                        }
                        else
                        {
                            debugDictionary[shopLoot.item] = (shopLoot.price, shopLoot.tickets, shopLoot.orbs, 0, 0, 0);
                        }
                    }
                }
            }
            foreach(MerchantTable merchantTable in merchantTables)
            {
                foreach(ShopItemInfo shopInfo in merchantTable.startingItems)
                {
                    // Empty entries are logged with the table name and skipped.
                    if(shopInfo == null || shopInfo.item == null)
                    {
                        Debug.Log("merchant table missing item " + merchantTable.name);
                        continue;
                    }
                    if(debugDictionary.TryGetValue(shopInfo.item, out (float, float, float, float, float, float) info))
                    {
                        debugDictionary[shopInfo.item] = (shopInfo.price, shopInfo.tickets, shopInfo.orbs, info.Item4, info.Item5, info.Item6);
                    }
                    else
                    {
                        debugDictionary[shopInfo.item] = (shopInfo.price, shopInfo.tickets, shopInfo.orbs, 0, 0, 0);
                    }
                }
                foreach(RandomShopTable randomShopTable in merchantTable.randomShopItems)
                {
                    foreach(ShopLoot shopLoot in randomShopTable.shopItems)
                    {
                        if(debugDictionary.TryGetValue(shopLoot.item, out (float, float, float, float, float, float) info))
                        {
                            debugDictionary[shopLoot.item] = (shopLoot.price, shopLoot.tickets, shopLoot.orbs, info.Item4, info.Item5, info.Item6);
                        }
                        else
                        {
                            debugDictionary[shopLoot.item] = (shopLoot.price, shopLoot.tickets, shopLoot.orbs, 0, 0, 0);
                        }
                    }
                }
            }
            string output = "";
            foreach(var item in debugDictionary)
            {
                output += item.Key.name + "  buy: " + item.Value.Item1 + "  " + item.Value.Item2 + "  " + item.Value.Item3 + " sell: " + item.Value.Item4 + "  " + item.Value.Item5 + "  " + item.Value.Item6 + "\n";
            }
            Debug.Log(output);
        }

        /// <summary>
        /// Replaces every table's stock with fresh rolls. For each random sub-table it rechecks the
        /// flags and draws up to randomShopItemAmount distinct entries, retrying a repeat draw.
        /// </summary>
        public void GenerateMerchantShops()
        {
            foreach(MerchantTable merchantTable in merchantTables)
            {
                // Overwrites any earlier stock for this table rather than adding to it.
                merchantItems[merchantTable] = new List<List<ShopLoot>>();
                foreach(RandomShopTable randomShopTable in merchantTable.randomShopItems)
                {
                    randomShopTable.GenerateShopItemList();
                    List<ShopLoot> tableStock = new List<ShopLoot>();
                    for(int i = 0; i < randomShopTable.randomShopItemAmount; i++)
                    {
                        int attempts = 0;
                        ShopLoot randomItem = null;

                        do
                        {
                            randomItem = randomShopTable.RandomItem();
                            attempts ++;
                        }
                        while(tableStock.Contains(randomItem) && attempts <= 30); 

                        // The loop can exit with attempts at 31 holding a duplicate, so this check
                        // stops filling the list; it also drops a fresh item found on exactly the
                        // 30th try. A table with no viable item stops it too.
                        if(attempts >= 30 || randomItem == null)
                        {
                            Debug.Log("Couldn't find enough items");
                            break;
                        }
                        else
                        {
                            tableStock.Add(randomItem);
                        }                  
                    }
                    // The list is still stored when it came up short.
                    merchantItems[merchantTable].Add(tableStock);
                }
            }
        }

        /// <summary>
        /// Rolls one entry and amount from the first random sub-table, drawing again while its item
        /// id already appears in currentItems. After 30 draws it returns the last one even if it
        /// repeats. It returns null when the SaleType has no table, the table has no random
        /// sub-tables, or no entry passes its flags.
        /// </summary>
        public ShopLootAmount GenerateRandomItems(SaleType saleType, ref List<ShopLootAmount> currentItems)
        {
            if(saleTables.TryGetValue(saleType, out MerchantTable saleTable) && saleTable.randomShopItems != null && saleTable.randomShopItems.Count > 0)
            {
                // Flags are rechecked on every call, so progress made since the last roll changes
                // what can appear.
                saleTables[saleType].randomShopItems[0].GenerateShopItemList();
                
                int attempts = 0;
                ShopLootAmount itemsToGive = null;
                do
                {
                    itemsToGive = new ShopLootAmount() {shopLoot = saleTables[saleType].randomShopItems[0].RandomItem(out int amount), amount = amount};
                    // Happens only when no entry is viable, and the slot is then left null.
                    if(itemsToGive.shopLoot == null)
                        return null;
                    attempts++;
                    Debug.Log("Attempts: " + attempts + " " + itemsToGive.shopLoot.item.id + " " + currentItems.Any(x => x != null && x.shopLoot.item.id == itemsToGive.shopLoot.item.id).ToString());
                }
                while(currentItems.Any(x => x != null && x.shopLoot.item.id == itemsToGive.shopLoot.item.id) && attempts < 30);

                return itemsToGive;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the cached slot, rolling it and any earlier empty slots first. Example: on a new
        /// SaleType, index 2 creates eight nulls and rolls slots 0, 1 and 2 in order, and each
        /// avoids the ids rolled before it. A later call for index 5 rolls only 3, 4 and 5.
        /// </summary>
        public ShopLootAmount GetShopItem(SaleType saleType, int index)
        {
            if(!shopItems.TryGetValue(saleType, out List<ShopLootAmount> items) || items.Count < index + 1 || items[index] == null)
            {
                if(!shopItems.ContainsKey(saleType))
                {
                    shopItems[saleType] = new List<ShopLootAmount>();
                    for(int i = 0; i < 8; i++)
                    {
                        shopItems[saleType].Add(null);
                    }
                }
                // Filling from slot 0 upward means each new slot can avoid every item in the slots
                // below it.
                for(int i = 0; i <= index; i++)
                {
                    if(shopItems[saleType][i] == null)
                    {
                        // The live list is passed, so items placed in earlier slots during this
                        // loop are avoided.
                        List<ShopLootAmount> currentItems = shopItems[saleType];
                        var info = GenerateRandomItems(saleType, ref currentItems);
                        shopItems[saleType][i] = info;
                    }
                }
            }
            return shopItems[saleType][index];
        }

        public void ResetShops()
        {
            // With the cache dropped, every sale slot rolls again on its next GetShopItem.
            shopItems = new Dictionary<SaleType, List<ShopLootAmount>>();
            GenerateMerchantShops();
        }
    }

    /// <summary>
    /// A rolled entry paired with the stack size chosen for it.
    /// </summary>
    [System.Serializable]
    public class ShopLootAmount
    {
        public ShopLoot shopLoot;
        public int amount;
    }

    /// <summary>
    /// A weighted entry in a random table, with its prices and required progress flags.
    /// </summary>
    [System.Serializable]
    public class ShopLoot
    {
        [PropertyOrder(-11)]
        public ItemData item;

        [FoldoutGroup("Info")]
        public int price = 0;
        [FoldoutGroup("Info")]
        public int orbs = 0;
        [FoldoutGroup("Info")]
        public int tickets = 0;

        [FoldoutGroup("Info")]
        public List<Progress> characterProgressIDs;
        [FoldoutGroup("Info")]
        public List<Progress> worldProgressIDs;

        /// <summary>
        /// A relative weight. An entry's odds are its chance divided by the sum over the viable
        /// entries, so the weights need not add to 1.
        /// </summary>
        [FoldoutGroup("Info")]
        public float chance = 1;
        /// <summary>
        /// The inclusive stack size range from x to y, scaled by the in-game day in RandomItem(out
        /// int).
        /// </summary>
        [FoldoutGroup("Info")]
        public Vector2Int amount = new Vector2Int(1, 1);
    }

    /// <summary>
    /// Asset holding a merchant's random sub-tables, each rolled into one stock list, plus its
    /// starting items.
    /// </summary>
    [System.Serializable]
    [CreateAssetMenu(fileName = "MerchantTable", menuName = "MerchantTable", order = 13)]
    public class MerchantTable : ScriptableObject
    {
        [InlineProperty]
        [HideLabel]
        [SerializeField]
        [Header("Random Shop Items")]
        public List<RandomShopTable> randomShopItems;

        [Header("Starting Items")]
        [SerializeField]
        public List<ShopItemInfo> startingItems = new List<ShopItemInfo>();
    }

    /// <summary>
    /// A starting entry with a set amount, prices, progress flags and an optional quest.
    /// </summary>
    [System.Serializable]
    public class ShopItemInfo
    {
        [PropertyOrder(-11)]
        public ItemData item;

        [FoldoutGroup("Info")]
        public int amount = 1;
        [FoldoutGroup("Info")]
        public int price = 100;
        [FoldoutGroup("Info")]
        public int orbs = 0;
        [FoldoutGroup("Info")]
        public int tickets = 0;

        [FoldoutGroup("Info")]
        public List<Progress> characterProgressIDs;
        [FoldoutGroup("Info")]
        public List<Progress> worldProgressIDs;
        [FoldoutGroup("Info")]
        public QuestAsset  requiredQuest;
    }

    [System.Serializable]
    public class RandomShopTable
    {
        public string tableName;
        /// <summary>
        /// How many distinct entries GenerateMerchantShops tries to draw from this table.
        /// </summary>
        public int randomShopItemAmount;

        [SerializeField]
        public List<ShopLoot> shopItems; 
        /// <summary>
        /// The subset of shopItems whose flags passed, rebuilt by GenerateShopItemList. It is null
        /// until that method first runs.
        /// </summary>
        List<ShopLoot> viableShopItems;
        float totalProbability;

        /// <summary>
        /// Counts every configured entry, not only the viable ones.
        /// </summary>
        public int Length
        {
            get{return shopItems.Count;}
        }

        //Confirms flags
        public void GenerateShopItemList()
        {
            // An entry is kept only if every character flag and every world flag in its lists is
            // set. An entry whose lists are both empty is always kept.
            viableShopItems = new List<ShopLoot>();
            foreach(ShopLoot item in shopItems)
            {
                bool meetsFlags = true;
                //Check if meets character flags
                foreach(Progress id in item.characterProgressIDs)
                {
                    if(!SingletonBehaviour<GameSave>.Instance.GetProgressBoolCharacter(id.progressID))
                    {
                        meetsFlags = false;
                        break;
                    }
                }
                //Check if meets world flags
                if(meetsFlags)
                {
                    foreach(Progress id in item.worldProgressIDs)
                    {
                        if(!SingletonBehaviour<GameSave>.Instance.GetProgressBoolWorld(id.progressID))
                        {
                            meetsFlags = false;
                            break;
                        }
                    }
                }
                if(meetsFlags)
                    viableShopItems.Add(item);
            }
        }

        /// <summary>
        /// Weighted pick: sums the viable chances, draws a float in [0, total], and returns the
        /// first entry whose running sum reaches the draw. Example: chances 1 and 3 give a total of
        /// 4. A draw of 2.5 passes the first sum of 1 and stops at 4 on the second entry, which
        /// wins three times in four.
        /// </summary>
        public ShopLoot RandomItem()
        {
            if(viableShopItems.Count == 0)
                return null;
            totalProbability = 0f;
            
            for(int i = 0; i < viableShopItems.Count; i++)
            {
                totalProbability += viableShopItems[i].chance;
            }

            float randomValue = Random.Range(0, totalProbability);
            float currentProbability = 0;

            for(int i = 0; i < viableShopItems.Count; i++)
            {
                currentProbability += viableShopItems[i].chance;
                if(randomValue <= currentProbability)
                    return viableShopItems[i];
            }
            // Reached only through float rounding at the top of the range.
            return viableShopItems[viableShopItems.Count - 1];
        }
        /// <summary>
        /// Same weighted pick as RandomItem, and it also picks a stack size for the entry it
        /// returns.
        /// </summary>
        public ShopLoot RandomItem(out int amount)
        {
            if(viableShopItems.Count == 0)
            {
                amount = 0;
                return null;
            }
            totalProbability = 0f;
            
            for(int i = 0; i < viableShopItems.Count; i++)
            {
                totalProbability += viableShopItems[i].chance;
            }

            float randomValue = Random.Range(0, totalProbability);
            float currentProbability = 0;

            for(int i = 0; i < viableShopItems.Count; i++)
            {
                currentProbability += viableShopItems[i].chance;
                if(randomValue <= currentProbability)
                {
                    // The stack size rises with the day. Lerp clamps its factor to 0..1, so for
                    // amount (2, 4) day 0 gives 2, day 15 gives (int)3.495 = 3, and day 30 or
                    // later gives (int)4.99 = 4. Adding 0.99 lets y be reached after truncation.
                    amount = (int)Mathf.Lerp(viableShopItems[i].amount.x, viableShopItems[i].amount.y + 0.99f, DayCycle.Day / 30f);

                    return viableShopItems[i];
                }
            }
            // Fallback for float rounding, using the last entry and its own amount.
            amount = (int)Mathf.Lerp(viableShopItems[viableShopItems.Count - 1].amount.x, viableShopItems[viableShopItems.Count - 1].amount.y + 0.99f, DayCycle.Day / 30f);
            return viableShopItems[viableShopItems.Count - 1];
        }

        /// <summary>
        /// Rescales the weights of every configured entry so they sum to 1. Chances 1 and 3 become
        /// 0.25 and 0.75, so the relative odds and the draws do not change.
        /// </summary>
        [Button]
        public void NormalizeProbabilities()
        {
            float totalProbability = 0;

            for(int i = 0; i < shopItems.Count; i++)
            {
                totalProbability += shopItems[i].chance;
            }
            for(int i = 0; i < shopItems.Count; i++)
            {
                shopItems[i].chance /= totalProbability;
            }
        }
    }

    /// <summary>
    /// An item whose extra data is its wallpaper sprite.
    /// </summary>
    [CreateAssetMenu(fileName = "WallpaperData", menuName = "Items/WallpaperData", order = 7)]
    [System.Serializable]
    public class WallpaperData : ItemData
    {
        public Sprite wallpaper;
    }
}
