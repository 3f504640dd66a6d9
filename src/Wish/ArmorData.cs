/*
 * Asset describing one armor piece: its slot type, level requirement, stats, clothing layer and an
 * optional equip behaviour. GenerateItem hands off to GenerateArmorItem, which rolls a quality
 * tier from a random value boosted by the player's smithing skill. GetItem builds an item with no
 * quality and no roll. EquipArmor and UnequipArmor are passed on to the serialized equip function
 * when one is assigned, and do nothing otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace Wish
{
    [CreateAssetMenu(fileName = "ArmorData", menuName = "Items/ArmorData", order = 2)]
    [System.Serializable]
    public class ArmorData : ItemData
    {
        [FormerlySerializedAs("_armorType")]
        public ArmorType armorType;
        public int requiredLevel;

        [SerializeField] private ArmorEquipFunction armorEquipFunction;

        public List<Stat> stats;
        public ClothingLayerData clothingLayerData;

        /// <summary>
        /// Null when no clothing layer is assigned; otherwise the name of the layer asset.
        /// </summary>
        public string Style => clothingLayerData?.name;

        public bool hasQuality = true;

        public override Item GetItem()
        {
            ArmorItem armorItem = new ArmorItem(id)
            {
                Quality = ItemQuality.None
            };
            return armorItem;
        }

        public override Item GenerateItem()
        {
            return GenerateArmorItem();
        }
        /// <summary>
        /// Hat, Top, Bottom, Chest and Event count as visual; every other armor type returns false.
        /// </summary>
        public bool IsVisualArmor()
        {
            switch (armorType)
            {
                case ArmorType.Hat:
                case ArmorType.Top:
                case ArmorType.Bottom:
                case ArmorType.Chest:
                case ArmorType.Event:
                    return true;
            }
            return false;
        }
        public ArmorItem GenerateArmorItem()
        {
            ArmorItem item = new ArmorItem(id);
            if (hasQuality)
            {
                float qualityRandomness = Random.value;
                // Each smithing level past requiredLevel + 1 adds 1/12 to the roll. For example,
                // skill 10 with required level 3 adds (10 - 3 - 1) / 12 = 0.5, so a roll of 0.4
                // becomes 0.9 and gives Epic. A skill at or below requiredLevel + 1 adds nothing.
                qualityRandomness += Mathf.Max(0, (Player.Instance.SmithingSkill - requiredLevel - 1f) / 12f);

                if (qualityRandomness >= 0.98f)
                    item.Quality = ItemQuality.Legendary;
                else if (qualityRandomness >= 0.88f)
                    item.Quality = ItemQuality.Epic;
                else if (qualityRandomness >= 0.7f)
                    item.Quality = ItemQuality.Rare;
                else
                    item.Quality = ItemQuality.Normal;
            }
            else
            {
                item.Quality = ItemQuality.None;
            }
            return item;
        }
        /// <summary>
        /// Rare, Epic and Legendary add 10%, 20% and 30%. Normal falls through to the 1.0 default,
        /// along with None and any other value.
        /// </summary>
        public static float QualityStatValueMultiplier(ItemQuality quality)
        {
            switch (quality)
            {
                case ItemQuality.Normal:
                    break;

                case ItemQuality.Rare:
                    return 1.1f;

                case ItemQuality.Epic:
                    return 1.2f;

                case ItemQuality.Legendary:
                    return 1.3f;
            }
            return 1.0f;
        }
        public void EquipArmor(Player player)
        {
            armorEquipFunction?.EquipArmor(player);
        }
        public void UnequipArmor(Player player)
        {
            armorEquipFunction?.UnequipArmor(player);
        }
    }
}
