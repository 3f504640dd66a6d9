/*
 * Holds static item drop chances for normal and elite monsters, both 1, and a serializable list of
 * random shop tables.
 */
using System.Collections.Generic;
using QFSW.QC;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

namespace Wish
{
    public class LootTable
    {
        public static float normalMonsterItemDropChance = 1f;
        public static float eliteMonsterItemDropChance = 1f;

        public LootTable()
        {
        }
    }

    [System.Serializable]
    public class ShopLootTable
    {
        public List<RandomShopTable> shopTables;
    }
}
