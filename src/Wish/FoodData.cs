/*
 * Describes a food item asset. It creates FoodItem instances and rolls their quality either from
 * the player's farming or exploration skill or from the quality of consumed ingredients. It also
 * computes permanent stat bonuses that grow with how many times the food has been eaten. The stat
 * math reads one shared static table of five tiers per stat: GetStat gives the cumulative bonus
 * for a count, and GetStatAddition gives only that serving's step. The two instance methods read
 * the eaten count from the current save and hand the result to the player's stats.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

namespace Wish
{
    [CreateAssetMenu(fileName = "FoodData", menuName = "Items/FoodData", order = 3)]
    [System.Serializable]
    public class FoodData : ItemData
    {
        [HeaderAttribute("Food Data")]
        [InlineProperty] public PermanentFoodStat foodStat;
        public int health = 10;
        public int mana = 10;

        public bool isMeal = true;
        /// <summary>
        /// Selects the skill that drives GenerateItem's quality roll: exploration when true,
        /// farming otherwise.
        /// </summary>
        public bool isFruit = false;

        /// <summary>
        /// Per-stat list of five base increases, indexed by the integer value of StatIncrease; a
        /// stat missing here or an index outside 0..4 throws on lookup.
        /// </summary>
        private static Dictionary<StatType, List<float>> statIncreaseDictionary;

        static FoodData()
        {
            statIncreaseDictionary = new Dictionary<StatType, List<float>>()
            {
                {
                    StatType.Defense,
                    new List<float>() { 1.5f, 2.0f, 3.5f, 5.0f, 7.0f }
                },
                {
                    StatType.Power,
                    new List<float>() { 2.0f, 3.0f, 4.0f, 6.0f, 8.0f }
                },
                {
                    StatType.Constitution,
                    new List<float>() { 1.5f, 2.0f, 4.0f, 6.0f, 8.0f }
                },
                {
                    StatType.Dexterity,
                    new List<float>() { 1.5f, 2.0f, 4.0f, 6.0f, 8.0f }
                },
                {
                    StatType.Speed,
                    new List<float>() { 1.0f, 1.5f, 2.0f, 3.5f, 5.0f }
                },
                {
                    StatType.Gathering,
                    new List<float>() { 0.035f, 0.075f, 0.125f, 0.15f, 0.2f}
                },
                {
                    StatType.Logging,
                    new List<float>() { 0.025f, 0.05f, 0.075f, 0.1f, 0.15f}
                },
                {
                    StatType.Mining,
                    new List<float>() { 0.005f, 0.0125f, 0.025f, 0.03f, 0.035f}
                }
            };
        }

        /// <summary>
        /// Returns an instance with quality None and no roll; the shop uses this for its display
        /// icons.
        /// </summary>
        public override Item GetItem()
        {
            return new FoodItem(id) { Quality = ItemQuality.None };
        }

        public override Item GenerateItem()
        {
            FoodItem item = new FoodItem(id);

            float valueAdd = 0.0f;

            // Lerp clamps its factor to 0..1, so valueAdd ranges 0..2 and stops growing at skill
            // 30.
            if (isFruit)
                valueAdd = Mathf.Lerp(0.0f, 2.0f, Player.Instance.ExplorationSkill / 30.0f);
            else
                valueAdd = Mathf.Lerp(0.0f, 2.0f, Player.Instance.FarmingSkill / 30.0f);

            // Example: skill 15 gives valueAdd 1.0 and a range of about 0.714..1.286, which after
            // clamping yields Epic or Legendary; skill 0 gives 0..0.286, always Normal.
            float quality = Random.Range(0.0f + valueAdd - 2.0f / 7.0f * valueAdd, 0.0f + valueAdd + 2.0f / 7.0f);
            quality = Mathf.Clamp(quality, 0.0f, 1.0f);

            // The thresholds split the clamped 0..1 roll into thirds, with Legendary reserved for
            // the very top.
            if (quality >= 0.999f)
                item.Quality = ItemQuality.Legendary;
            else if (quality >= 0.667f)
                item.Quality = ItemQuality.Epic;
            else if (quality >= 0.333f)
                item.Quality = ItemQuality.Rare;
            else
                item.Quality = ItemQuality.Normal;

            return item;
        }

        public override Item GenerateItem(List<ItemAmount> removedItems)
        {
            // Quality is the amount-weighted integer mean of the crop and food ingredients'
            // quality values; other item kinds are ignored.
            int totalPoints = 0;
            int totalItems = 0;

            foreach (ItemAmount amount in removedItems)
            {
                if (amount.item is CropItem cropItem)
                {
                    totalPoints += (int)cropItem.Quality * amount.amount;
                    totalItems += amount.amount;
                }
                if (amount.item is FoodItem foodItem)
                {
                    totalPoints += (int)foodItem.Quality * amount.amount;
                    totalItems += amount.amount;
                }
            }

            // Integer division truncates, e.g. qualities 1, 1, 3 give 5/3 = 1; an empty or
            // ingredient-free list divides by 1 and yields 0, and the outer Max raises any result
            // below 1 to 1.
            return new FoodItem(id) { Quality = (ItemQuality)Mathf.Max(1, totalPoints / Mathf.Max(totalItems, 1))};
        }

        public void GetStatByNumberEaten()
        {
            // The indexer needs an entry for this id among the saved eaten counts.
            int numEaten = GameSave.Instance.CurrentSave.characterData.foodStats[id];

            // Adds the full cumulative bonus for the current count, whereas
            // GetStatAdditionByNumEaten adds only the latest serving's share.
            Player.Instance.Stats.Add(foodStat.stat, GetStat(foodStat.stat, numEaten, foodStat.increase));
        }

        public void GetStatAdditionByNumEaten()
        {
            int numEaten = GameSave.Instance.CurrentSave.characterData.foodStats[id];

            Player.Instance.Stats.Add(foodStat.stat, GetStatAddition(foodStat.stat, numEaten, foodStat.increase));
        }

        /// <summary>
        /// Cumulative bonus as a multiple of the tier value b: 1b for the first serving, +0.5b for
        /// the second, +0.2b each for 3..5, +0.05b each for 6..10 and +0.01b each for 11..100,
        /// giving 2.1b at 5, 2.35b at 10 and a cap of 3.25b from 100 on. Example: Power at tier
        /// index 2 (b = 4.0) eaten 5 times gives 8.4.
        /// </summary>
        public static float GetStat(StatType statType, int numEaten, StatIncrease statIncrease)
        {
            int index = (int)statIncrease;
            float increase = 0.0f;

            if (numEaten <= 0)
                return 0.0f;

            increase += GetStatIncreaseByNumEaten(statType, index) * 1.0f;

            if (numEaten >= 2)
                increase += GetStatIncreaseByNumEaten(statType, index) * 0.5f;
            if(numEaten >= 3)
                increase += GetStatIncreaseByNumEaten(statType, index) * Mathf.Min(3, numEaten - 2) * 0.2f;
            if(numEaten >= 6)
                increase += GetStatIncreaseByNumEaten(statType, index) * Mathf.Min(5, numEaten - 5) * 0.05f;
            if(numEaten >= 11)
                increase += GetStatIncreaseByNumEaten(statType, index) * Mathf.Min(90, numEaten - 10) * 0.01f;

            return increase;
        }

        /// <summary>
        /// Returns only the step the numEaten-th serving adds, equal to GetStat(n) - GetStat(n -
        /// 1); from 101 on it returns 0.
        /// </summary>
        public static float GetStatAddition(StatType statType, int numEaten, StatIncrease statIncrease)
        {
            int index = (int)statIncrease;
            float increase = 0.0f;

            if (numEaten <= 0)
                return 0.0f;

            if(numEaten <= 1)
                return GetStatIncreaseByNumEaten(statType, index) * 1.0f;
            if (numEaten <= 2)
                return GetStatIncreaseByNumEaten(statType, index) * 0.5f;
            if (numEaten <= 5)
                return GetStatIncreaseByNumEaten(statType, index) * 0.2f;
            if (numEaten <= 10)
                return GetStatIncreaseByNumEaten(statType, index) * 0.05f;
            if (numEaten <= 100)
                return GetStatIncreaseByNumEaten(statType, index) * 0.01f;

            return increase;
        }

        public static float GetStatIncreaseByNumEaten(StatType statType, int index)
        {
            return statIncreaseDictionary[statType][index];
        }
    }
}
