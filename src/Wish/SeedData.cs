/*
 * Seed item asset extending DecorationData with an ordered list of crop growth stages, watering
 * flags, drop range, exp and farm type; each CropStage holds days, sprite, height, offset and
 * animator.
 */
using UnityEngine;

namespace Wish
{
    [System.Serializable, CreateAssetMenu(fileName = "Seed", menuName = "Items/Seed", order = 5)]
    public class SeedData : DecorationData
    {
        public CropStage[] cropStages;

        public bool alwaysWatered;
        public bool neverWatered;
        public Vector2 dropRange = new Vector2(1, 1.999f);
        public float exp = 5;

        public FarmType farmType;
    }

    [System.Serializable]
    public class CropStage
    {
        public int daysToGrow;
        public Sprite sprite;
        public float height;
        public float offset;
        public RuntimeAnimatorController animator;
    }
}
