/*
 * Serializable pairing of a clothing color with its layer data.
 */
using System;
using UnityEngine;

namespace Wish
{
    [Serializable]
    public class ClothingColorData
    {
        public ClothingColor clothingColor;
        public ClothingLayerData clothingLayerData;
    }
}
