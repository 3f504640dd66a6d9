/*
 * Defines a clothing asset type created from the Items menu. It records which layers the asset
 * draws on, which races and character-select lists it appears in, its optional colour variants and
 * its rendering options. CharacterClothingStyles files each asset under every layer in
 * ClotherLayerInfo by its asset name, and uses availableAtCharacterSelect and order to build its
 * default style lists. The isHelmet, isHair, isEyes and isFace flags look only at the first layer
 * entry, and some inspector fields are shown only when one of these flags is true.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

namespace Wish


{
    [Serializable]
    [CreateAssetMenu(fileName = "ClothingLayerData", menuName = "Items/ClothingLayerData", order = 3)]
    public class ClothingLayerData : ScriptableObject
    {
        public string menuName;
        public bool availableAtCharacterSelect = false;
        [ShowIf("availableAtCharacterSelect", true)]
        public int order;
        /// <summary>
        /// New assets start with these seven races listed.
        /// </summary>
        public List<Race> availableRaces = new List<Race> { Race.Human, Race.Elf, Race.Angel, Race.Demon, Race.Amari, Race.Naga, Race.Elemental };
        public bool requiresCompatibleBody;
        [ShowIf("requiresCompatibleBody", true)]
        public List<ClothingLayerData> compatibleBodies = new List<ClothingLayerData>();
        public bool hasColors = false;
        [ShowIf("hasColors", true)]
        public List<ClothingColorData> clothingColors = new List<ClothingColorData>();
        
        public Material material;
        public GameObject extra;
        public ArmorData armorData;
        
        public bool canUseHumanHair;
        [SerializeField]
        private List<ClothingLayerInfo> _clothingLayerInfo;
        /// <summary>
        /// Exposes the serialized layer list. Code reads it through ClotherLayerInfo, while Unity
        /// serializes the private _clothingLayerInfo field.
        /// </summary>
        public List<ClothingLayerInfo> ClotherLayerInfo
        {
            get => _clothingLayerInfo;
            set
            {
                _clothingLayerInfo = value;
            }
        }

        /// <summary>
        /// Does a linear search and returns the variant of the first entry whose colour matches, so
        /// a colour listed twice resolves to its first entry. Returns null when there are no
        /// colours or no match.
        /// </summary>
        public ClothingLayerData GetClothingColor(ClothingColor color)
        {
            if (clothingColors == null || clothingColors.Count <= 0)
            {
                return null;
            }

            foreach (var clothingColor in clothingColors)
            {
                if (clothingColor.clothingColor == color)
                {
                    return clothingColor.clothingLayerData;
                }
            }

            return null;
        }

        [SerializeField]
        public Sprite mainMenuOverideSprite;

        /// <summary>
        /// Shown only when isHelmet is true, through an Odin expression string evaluated in the
        /// editor.
        /// </summary>
        [ShowIf("@isHelmet", true)]
        public HatType HatHair;
        [ShowIf("@isFace", true)]
        public bool faceOnTopOfHair;
        [ShowIf("@isFace", true)]
        public bool faceBehindHairWhenFacingNorth = false;
        
        /// <summary>
        /// Each flag checks only element 0, so an asset listing Chest then Hat is not a helmet,
        /// while one listing Hat first is.
        /// </summary>
        public bool isHelmet => _clothingLayerInfo != null && _clothingLayerInfo.Count > 0 && _clothingLayerInfo[0].clothingLayer == ClothingLayer.Hat;
        public bool isHair => _clothingLayerInfo != null && _clothingLayerInfo.Count > 0 && _clothingLayerInfo[0].clothingLayer == ClothingLayer.Hair;
        public bool isEyes => _clothingLayerInfo != null && _clothingLayerInfo.Count > 0 && _clothingLayerInfo[0].clothingLayer == ClothingLayer.Eyes;
        public bool isFace => _clothingLayerInfo != null && _clothingLayerInfo.Count > 0 && _clothingLayerInfo[0].clothingLayer == ClothingLayer.Face;
        
        /// <summary>
        /// Replaces clothingColors with twelve entries, one per listed colour, each with no
        /// clothingLayerData yet. GetClothingColor returns null for these until assets are
        /// assigned, and any existing variants are discarded.
        /// </summary>
        [ShowIf("hasColors", true), Button()]
        public void SetupDefaultColorsForHair()
        {
            var CD = this;
            var l = new List<ClothingColorData>();
            l.Add(new ClothingColorData { clothingColor = ClothingColor.Black });
            l.Add(new ClothingColorData { clothingColor = ClothingColor.Blue});
            l.Add(new ClothingColorData { clothingColor = ClothingColor.Brown});
            l.Add(new ClothingColorData { clothingColor = ClothingColor.Darkpink});
            l.Add(new ClothingColorData { clothingColor = ClothingColor.Gray});
            l.Add(new ClothingColorData { clothingColor = ClothingColor.Green});
            l.Add(new ClothingColorData { clothingColor = ClothingColor.Lightpink});
            l.Add(new ClothingColorData { clothingColor = ClothingColor.Orange});
            l.Add(new ClothingColorData { clothingColor = ClothingColor.Purple});
            l.Add(new ClothingColorData { clothingColor = ClothingColor.Red});
            l.Add(new ClothingColorData { clothingColor = ClothingColor.White});
            l.Add(new ClothingColorData { clothingColor = ClothingColor.Yellow});
            CD.clothingColors = l;
        }
    }
}
