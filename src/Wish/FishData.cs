/*
 * Builds a fish item whose length is drawn at random from the configured min–max range, shifted
 * upward by the player's fishing skill. Its quality then comes from where that length falls in the
 * range.
 */
using UnityEngine;

namespace Wish
{
    [System.Serializable]
    [CreateAssetMenu(menuName = "Items/FishData", fileName = "FishData", order = 4)]
    public class FishData : FoodData
    {
        public Vector2 fishLengthRange;
        public float experience = 10;

        public override Item GenerateItem()
        {
            FishItem fishItem = new FishItem(id);

            // generate random fish lengths
            float lengthRange = fishLengthRange.y - fishLengthRange.x;
            // Mathf.Lerp clamps its t to 0..1, so any skill above 50 counts as 50. For a range of
            // 10..20 at skill 25, skillMixer is 5 and Length is drawn from about 13.57 to 17.86.
            float skillMixer = Mathf.Lerp(0f, lengthRange, Player.Instance.FishingSkill / 50f);
            fishItem.Length = Random.Range(
                fishLengthRange.x + skillMixer - (lengthRange / 3.5f * skillMixer / lengthRange),
                fishLengthRange.x + skillMixer + (lengthRange / 3.5f)
                );
            // The draw can pass the maximum (at skill 50 the upper bound is about 22.86), and the
            // clamp turns every such draw into a Legendary fish.
            fishItem.Length = Mathf.Clamp(fishItem.Length, fishLengthRange.x, fishLengthRange.y);

            // determine fish quality (- 0.000001f for rounding errors)
            if (fishItem.Length >= (fishLengthRange.y - 0.000001f))
                fishItem.Quality = ItemQuality.Legendary;
            else if (fishItem.Length >= lengthRange * 0.667f + fishLengthRange.x)
                fishItem.Quality = ItemQuality.Epic;
            else if (fishItem.Length >= lengthRange * 0.333f + fishLengthRange.x)
                fishItem.Quality = ItemQuality.Rare;
            else
                fishItem.Quality = ItemQuality.Normal;

            return fishItem;
        }
    }
}
