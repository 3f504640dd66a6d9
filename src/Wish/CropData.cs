/*
 * Defines crop items. GetItem returns a crop with no quality. GenerateItem picks a quality tier
 * from the player's farming skill, or the top tier when alwaysGold is set. Then, if the saved
 * farming profession has the Farming7a node, a 20 percent chance raises the tier by one.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Wish
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "Crop", menuName = "Items/Crop", order = 5)]
    public class CropData : DecorationData
    {
        public bool alwaysGold;
        
        public override Item GetItem()
        {
            return new CropItem(id) { Quality = ItemQuality.None};
        }

        public override Item GenerateItem()
        {
            var cropItem = new CropItem(id);

            if (alwaysGold)
            {
                cropItem.Quality = ItemQuality.Legendary;
            }
            else
            {
                // Mathf.Lerp clamps its factor to 0..1, so chance stays between 0 and 2.
                var chance = Mathf.Lerp(0, 2f, Player.Instance.FarmingSkill / 40);
                // The range runs from chance times 5/7 up to chance plus 2/7. With chance 0 the
                // roll falls in 0 to about 0.29, which is always Normal. With chance 1 it falls
                // between about 0.71 and 1.29.
                float qualityRoll = Random.Range(0f + chance - 2f / 7f * chance, 0f + chance + 2f / 7f);
                // Rolls above 1 clamp to 1, so a high skill makes Legendary common; with chance 1,
                // any roll of 0.999 or more counts.
                qualityRoll = Mathf.Clamp(qualityRoll, 0f, 1f);
                if (qualityRoll >= 0.999f)
                {
                    cropItem.Quality = ItemQuality.Legendary;
                }
                else if (qualityRoll >= 0.667f)
                {
                    cropItem.Quality = ItemQuality.Epic;
                }
                else if (qualityRoll >= 0.333f)
                {
                    cropItem.Quality = ItemQuality.Rare;
                }
                else
                {
                    cropItem.Quality = ItemQuality.Normal;
                }
            }
            
            if (GameSave.Instance.CurrentSave.characterData.Professions[ProfessionType.Farming]
                .GetNode("Farming7a", true) && Utilities.Chance(0.2f))
            {
                cropItem.Quality++;
                // The clamp keeps the raised value at 4 or below, so a crop already at 4 stays
                // there.
                cropItem.Quality = (ItemQuality)Mathf.Clamp((int)cropItem.Quality, 0, 4);
            }


            return cropItem;
        }
    }
}
