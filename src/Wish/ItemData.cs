/*
 * Item definition asset holding display text, icon, stack size, trade flags and prices, and
 * turning its id into runtime Item instances. Subclasses add fields and can override the factory
 * methods.
 */
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "Item", menuName = "Items/Item", order = 1)]
    public class ItemData : ScriptableObject
    {
        public string name;

        [TextArea] public string description;

        [TextArea] public string shopDescription;

        public Sprite icon;

        public int id;
        public int stackSize = 50;
        public bool canSell = true;
        public bool canTrade = true;
        public bool canTrash = true;
        public float sellPrice = 1f;
        public UseItem useItem;
        public bool isForageable;
        public ItemCategory category = ItemCategory.Craftable;
        public int hearts = 1;
        public float orbsSellPrice;
        public float ticketSellPrice;
        public ItemRarity rarity;

        public string FormattedName => "<color=#39CCFF>" + name + "</color>";

        /// <summary>
        /// Falls back to description when the shop text is null, empty or whitespace.
        /// </summary>
        public string ShopDescription => shopDescription.IsNullOrWhitespace() ? description : shopDescription;

        public virtual void Awake()
        {

        }

        public virtual Item GetItem()
        {
            // Unless overridden, both factories return a plain NormalItem for this id.
            return new NormalItem(id);
        }

        public virtual Item GenerateItem()
        {
            return new NormalItem(id);
        }

        public virtual Item GenerateItem(List<ItemAmount> removedItems)
        {
            // The removed items are ignored here and are left for overrides to use.
            return GenerateItem();
        }
    }
}
