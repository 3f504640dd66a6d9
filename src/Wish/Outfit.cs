/*
 * Defines an Items-menu asset holding one ClothingLayerData reference for each of ten clothing
 * slots, from hat through face, with each slot assigned independently in the inspector.
 */
using System;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

namespace Wish

{
    [Serializable]
    [CreateAssetMenu(fileName = "Outfit", menuName = "Items/Outfit", order = 4)]
    public class Outfit : ScriptableObject
    {
        public ClothingLayerData hat;
        public ClothingLayerData chest;
        public ClothingLayerData pants;
        public ClothingLayerData gloves;
        public ClothingLayerData back;
        public ClothingLayerData body;
        public ClothingLayerData hair;
        public ClothingLayerData eyes;
        public ClothingLayerData tail;
        public ClothingLayerData face;
    }
}
