/*
 * Draws a layered character out of UI Images, copying frame indices and offsets from
 * AnimationIndex components each frame. Update takes character data from the CharacterCreation
 * component when one is assigned, otherwise from the current save. It then picks one sprite per
 * layer from that layer's array. The SetClothingLayer overloads and UnequipArmor only swap those
 * arrays and the hat mode, so their effect shows on the next Update.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using MalbersAnimations;
using static Wish.PlayerAnimationController;

namespace Wish
{
    public class PlayerAnimationLayersMainMenu : MonoBehaviour
    {
        [Header("Head")]
        public int headIndex;
        public Vector2 headOffset;
        [SerializeField] Image _head;
        [SerializeField] Sprite[] _headSprites;
        [SerializeField] AnimationIndex _headAnimations;
        [Header("Arms")]
        public int topArmIndex;
        public Vector2 armOffset;
        [SerializeField] Image _topArms;
        [SerializeField] Sprite[] _topArmSprites;
        [SerializeField] AnimationIndex _topArmAnimations;
        [Space]
        public int bottomArmIndex;
        [SerializeField] Image _bottomArm;
        [SerializeField] Sprite[] _bottomArmSprites;
        [SerializeField] AnimationIndex _bottomArmAnimations;
        [Header("Legs")]
        public int legIndex;
        public Vector2 legOffset;
        [SerializeField] Image _leg;
        [SerializeField] Sprite[] _legSprites;
        [SerializeField] AnimationIndex _legAnimations;
        [Header("Chest")]
        public int chestIndex;
        public Vector2 chestOffset;
        [SerializeField] Image _chest;
        [SerializeField] Sprite[] _chestSprites;
        [SerializeField] AnimationIndex _chestAnimations;
        [Header("Mouth")]
        public int mouthIndex;
        public Vector2 mouthOffset;
        [SerializeField] Image _mouth;
        [SerializeField] Sprite[] _mouthSprites;
        [SerializeField] AnimationIndex _mouthAnimations;
        [Header("Eyes")]
        public int eyeIndex;
        public Vector2 eyeOffset;
        [SerializeField] Image _eye;
        [SerializeField] Sprite[] _eyeSprites;
        [SerializeField] AnimationIndex _eyeAnimations;
        [Header("Other Clothing")]
        [SerializeField] Image _gloves;
        [SerializeField] Sprite[] _glovesSprites;
        [SerializeField] Image _backGloves;
        [SerializeField] Sprite[] _backGlovesSprites;
        [SerializeField] Image _sleeves;
        [SerializeField] Sprite[] _sleevesSprites;
        [SerializeField] Image _hat;
        [SerializeField] Sprite[] _hatSprites;
        [SerializeField] Image _hair;
        [SerializeField] Sprite[] _hairSprites;
        [SerializeField] Image _ears;
        [SerializeField] Sprite[] _earsSprites;
        [SerializeField] Image _chestArmor;
        [SerializeField] Sprite[] _chestArmorSprites;
        [SerializeField] Image _pants;
        [SerializeField] Sprite[] _pantsSprites;
        [SerializeField] Image _back;
        [SerializeField] Sprite[] _backSprites;
        [SerializeField] Image _tail;
        [SerializeField] Sprite[] _tailSprites;
        [SerializeField] Image _face;
        [SerializeField] Sprite[] _faceSprites;
        [SerializeField] Transform _headTransform;
        [SerializeField] CharacterCreation _characterCreation;

        /// <summary>
        /// Picks how hair is drawn in Update. Default uses the plain frame, Hat shifts it by 16 and
        /// Helmet hides the hair. Only SetClothingLayer(ClothingLayerData) sets it to a value other
        /// than Default, and only for helmets; UnequipArmor(Hat) resets it.
        /// </summary>
        HatType _hatType;

        /// <summary>
        /// Refreshed at the start of every Update; only race and male are read here.
        /// </summary>
        public CharacterData character;

        [Button]
        public void Update()
        {
            if (_characterCreation)
            {
                character = _characterCreation.CurrentCharacter;
            }
            else
            {
                character = GameSave.Instance.CurrentSave.characterData;
            }

            // Both arm layers take their offset from the top arm's AnimationIndex.
            topArmIndex = _topArmAnimations.index;
            bottomArmIndex = _bottomArmAnimations.index;
            armOffset = _topArmAnimations.offset;

            headIndex = _headAnimations.index;
            headOffset = _headAnimations.offset;

            chestIndex = _chestAnimations.index;
            chestOffset = _chestAnimations.offset;

            legIndex = _legAnimations.index;
            legOffset = _legAnimations.offset;

            eyeIndex = _eyeAnimations.index;
            eyeOffset = _eyeAnimations.offset;

            mouthIndex = _mouthAnimations.index;
            mouthOffset = _mouthAnimations.offset;

            // Body parts are positioned in 24ths of a unit. For example, an offset of (12, 24)
            // becomes a local position of (0.5, 1, 0).
            UpdateBodyPart(_head, _headSprites, headIndex, headOffset);
            UpdateBodyPart(_topArms, _topArmSprites, topArmIndex, armOffset);
            UpdateBodyPart(_bottomArm, _bottomArmSprites, bottomArmIndex, armOffset);
            UpdateBodyPart(_leg, _legSprites, legIndex, legOffset);
            UpdateBodyPart(_chest, _chestSprites, chestIndex, chestOffset);
            UpdateBodyPart(_mouth, _mouthSprites, mouthIndex, mouthOffset);
            UpdateBodyPart(_eye, _eyeSprites, eyeIndex, eyeOffset);

            // Clothing reuses the frame index of the body part it covers, and its fourth argument
            // becomes its depth.
            UpdateArmorPiece(_gloves, _glovesSprites, topArmIndex, 23, 23);
            UpdateArmorPiece(_backGloves, _backGlovesSprites, bottomArmIndex, 8, 8);
            UpdateArmorPiece(_sleeves, _sleevesSprites, topArmIndex, 22, 22);

            switch (_hatType)
            {
                case HatType.Default:
                    UpdateArmorPiece(_hair, _hairSprites, chestIndex, 19, 19); // in this case, this is the hair index
                    break;
                case HatType.Hat:
                    // Adding 16 selects a second block of hair frames. For example, chest frame 3
                    // shows hair sprite 19.
                    UpdateArmorPiece(_hair, _hairSprites, chestIndex + 16, 19, 19); // in this case, this is the hair index
                    break;
                case HatType.Helmet:
                    // Passing null makes UpdateArmorPiece clear the hair image.
                    UpdateArmorPiece(_hair, null, chestIndex, 19, 19); // in this case, this is the hair index
                    break;
            }

            UpdateArmorPiece(_hat, _hatSprites, chestIndex, 20, 20);

            // Ears are moved to a different parent before their depth is set, because the depth
            // formula subtracts the parent's local z.
            if(character.race == 1)
            {
                _ears.transform.SetParent(transform);
                UpdateArmorPiece(_ears, _earsSprites, chestIndex, 21, 21);
            }
            else
            {
                _ears.transform.SetParent(_headTransform);
                UpdateArmorPiece(_ears, _earsSprites, chestIndex, 14, 14);
            }

            // Non-male chest armor shifts the frame by 4 and wraps around the array. For example,
            // chestIndex 6 with 8 sprites gives 2. The Max guard turns a null or empty array into
            // a modulus of 1, which avoids dividing by zero; the piece is then cleared.
            UpdateArmorPiece(_chestArmor, _chestArmorSprites, character.male ? chestIndex : (chestIndex + 4) % Mathf.Max(_chestArmorSprites?.Length ?? 1, 1), 13, 13);
            UpdateArmorPiece(_pants, _pantsSprites, legIndex, 9, 9);
            UpdateArmorPiece(_tail, _tailSprites, chestIndex, 2, 28);
            UpdateArmorPiece(_back, _backSprites, chestIndex, 3, 27);
            UpdateArmorPiece(_face, _faceSprites, chestIndex, 18, 18);
        }

        /// <summary>
        /// For a null array or an out-of-range index, hides the image by removing its sprite and
        /// making it transparent. It leaves the position unchanged in that case.
        /// </summary>
        private void UpdateBodyPart(UnityEngine.UI.Image renderer, Sprite[] sprites, int index, Vector2 offset)
        {
            if (index < 0 || sprites == null || index >= sprites.Length)
            {
                renderer.sprite = null;
                renderer.color = Color.clear;
                return;
            }

            renderer.sprite = sprites[index];
            renderer.color = Color.white;
            renderer.transform.localPosition = offset * (1f / 24f);
        }

        /// <summary>
        /// Places the piece at x, y 0 with z = -sortingOrder × 0.001 minus the parent's local z.
        /// For example, order 20 under a parent at z 0.005 gives z -0.025. A missing array or an
        /// out-of-range index hides the image instead. The renderer must have a parent.
        /// </summary>
        private void UpdateArmorPiece(UnityEngine.UI.Image renderer, Sprite[] sprites, int index, int sortingOrder, int northSortingOrder)
        {
            if (sprites != null && sprites.Length > 0 && index < sprites.Length && index >= 0)
            {
                renderer.sprite = sprites[index];
                renderer.color = Color.white;
                renderer.transform.localPosition = new Vector3(0, 0, -sortingOrder * 0.001f - renderer.transform.parent.localPosition.z);
            }
            else
            {
                renderer.sprite = null;
                renderer.color = Color.clear;
            }
        }

        /// <summary>
        /// Maps top-arm frame 15 to 0 and frame 45 to 5; any other frame gives -1.
        /// </summary>
        int BottomArmsLayer
        {
            get
            {
                return topArmIndex switch
                {
                    15 => 0,
                    45 => 5,
                    _ => -1,
                };
            }
        }

        /// <summary>
        /// Replaces the sprite array for one layer, and Update picks it up next frame. Passing null
        /// makes that layer hide itself. Layers not listed here are ignored.
        /// </summary>
        public void SetClothingLayer(ClothingLayer clothingLayer, Sprite[] sprites)
        {
            switch (clothingLayer)
            {
                case ClothingLayer.Head:
                    _headSprites = sprites;
                    break;
                case ClothingLayer.Eyes:
                    _eyeSprites = sprites;
                    break;
                case ClothingLayer.Mouth: 
                    _mouthSprites = sprites;
                    break;
                case ClothingLayer.Ears:
                    _earsSprites = sprites;
                    break;
                case ClothingLayer.Body:
                    _chestSprites = sprites;
                    break;
                case ClothingLayer.Pants:
                    _pantsSprites = sprites;
                    break;
                case ClothingLayer.Legs: 
                    _legSprites = sprites;
                    break;
                case ClothingLayer.Chest: 
                    _chestArmorSprites = sprites;
                    break;
                case ClothingLayer.FrontArms:
                    _topArmSprites = sprites;
                    break;
                case ClothingLayer.FrontGloves:
                    _glovesSprites = sprites;
                    break;
                case ClothingLayer.BackArms:
                    _bottomArmSprites = sprites;
                    break;
                case ClothingLayer.BackGloves:
                    _backGlovesSprites = sprites;
                    break;
                case ClothingLayer.Tail:
                    _tailSprites = sprites;
                    break;
                case ClothingLayer.Back:
                    _backSprites = sprites;
                    break;
                case ClothingLayer.FrontSleeves:
                    _sleevesSprites = sprites;
                    break;
                case ClothingLayer.Hat: 
                    _hatSprites = sprites;
                    break;
                case ClothingLayer.Hair: 
                    _hairSprites = sprites;
                    break;
                case ClothingLayer.Face:
                    _faceSprites = sprites;
                    break;
            }
        }

        /// <summary>
        /// Removing chest armor also clears the sleeves, and removing gloves clears both the front
        /// and back layers. Removing a hat also restores the default hair mode. Other armor types
        /// change nothing.
        /// </summary>
        public void UnequipArmor(ArmorType armorType)
        {
            switch(armorType)
            {
                case ArmorType.Chest:
                    SetClothingLayer(ClothingLayer.Chest, null);
                    SetClothingLayer(ClothingLayer.FrontSleeves, null);
                    break;
                case ArmorType.Pants:
                    SetClothingLayer(ClothingLayer.Pants, null);
                    break;
                case ArmorType.Gloves:
                    SetClothingLayer(ClothingLayer.FrontGloves, null);
                    SetClothingLayer(ClothingLayer.BackGloves, null);
                    break;
                case ArmorType.Hat:
                    SetClothingLayer(ClothingLayer.Hat, null);
                    _hatType = HatType.Default;
                    break;
            }
        }

        public void SetClothingLayer(ClothingLayerInfo clothingLayerInfo)
        {
            SetClothingLayer(clothingLayerInfo.clothingLayer, clothingLayerInfo.sprites);
        }

        /// <summary>
        /// Layers are applied in list order, so a later entry for the same layer wins. The hat mode
        /// changes only for helmets; otherwise the previous mode stays.
        /// </summary>
        public void SetClothingLayer(ClothingLayerData clothingLayerData)
        {
            foreach(ClothingLayerInfo info in clothingLayerData.ClotherLayerInfo)
            {
                SetClothingLayer(info);
            }

            if(clothingLayerData.isHelmet)
            {
                _hatType = clothingLayerData.HatHair;
            }
        }
    }
}
