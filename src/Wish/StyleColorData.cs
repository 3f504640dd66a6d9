/*
 * Asset that maps string keys to clothing layer data; Odin's serialized base lets the dictionary
 * be serialized.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;

namespace Wish
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "StyleColorData", menuName = "Items/StyleColorData", order = 4)]
    public class StyleColorData : SerializedScriptableObject
    {
        public Dictionary<string, ClothingLayerData> colors;
    }
}
