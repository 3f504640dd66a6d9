/*
 * Defines a recipe asset: its input items, one output, the progress tokens that must all be set
 * before CraftingTable shows it, the base craft hours and a meal flag.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

namespace Wish
{
    [CreateAssetMenu(fileName = "Recipe", menuName = "Recipes/Recipe", order = 1)]
    [System.Serializable]
    public class Recipe : ScriptableObject
    {
        public List<ItemInfo> input;
        [HideLabel]
        [InlineProperty]
        public ItemInfo output;
        public List<Progress> characterProgressTokens;
        public List<Progress> worldProgressTokens;

        public float hoursToCraft = 0.25f;
        public bool isMeal;
    }
}
