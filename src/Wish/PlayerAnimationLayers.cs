/*
 * Builds the player's layered sprite each frame from a stack of MeshGenerator layers: body parts,
 * clothing, glows, hair, hat, wings, tail, face and a held-item anchor. LateUpdate copies frame
 * indexes and offsets from the AnimationIndex components into the public fields. It then adjusts
 * them for head rotation, grabbing and the Naga species, and passes each layer to UpdateBodyPart,
 * which picks a sprite by index, places it, and nudges its depth by a per-layer sorting order.
 * SetClothingLayer replaces a layer's sprite array, material and extra child objects, and
 * EquipArmor and UnequipArmor resolve styles into those calls. Clothing data also sets _hatType
 * and the two face flags, which LateUpdate reads to hide or reorder hair, ears and face.
 */
using System;
using System.Collections.Generic;
using CredStuff;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Wish
{
    public class PlayerAnimationLayers : MonoBehaviour
    {
        /// <summary>
        /// The index and offset fields in this and the following sections are overwritten from the
        /// matching AnimationIndex at the start of every LateUpdate, so values typed into the
        /// inspector last only until the next frame.
        /// </summary>
        [Header("Head")] public int headIndex;

        public Vector2 headOffset;

        [SerializeField]
        private MeshGenerator _head;

        [SerializeField]
        private Sprite[] _headSprites;

        [SerializeField]
        private AnimationIndex _headAnimations;

        [Header("Arms")] public int topArmIndex;

        public Vector2 armOffset;

        [SerializeField]
        private MeshGenerator _topArms;

        [SerializeField]
        private Sprite[] _topArmSprites;

        [SerializeField]
        private AnimationIndex _topArmAnimations;

        [Space] public int bottomArmIndex;

        [SerializeField]
        private MeshGenerator _bottomArm;

        [SerializeField]
        private Sprite[] _bottomArmSprites;

        [SerializeField]
        private AnimationIndex _bottomArmAnimations;

        [Header("Legs")] public int legIndex;

        public Vector2 legOffset;

        [SerializeField]
        private MeshGenerator _leg;

        [SerializeField]
        private Sprite[] _legSprites;

        [SerializeField]
        private AnimationIndex _legAnimations;

        [Header("Chest")] public int chestIndex;

        public Vector2 chestOffset;

        [SerializeField]
        private MeshGenerator _chest;

        [SerializeField]
        private Sprite[] _chestSprites;

        [SerializeField]
        private AnimationIndex _chestAnimations;

        [Header("Mouth")] public int mouthIndex;

        public Vector2 mouthOffset;

        [SerializeField]
        private MeshGenerator _mouth;

        [SerializeField]
        private Sprite[] _mouthSprites;

        [SerializeField]
        private AnimationIndex _mouthAnimations;

        [Header("Eyes")] public int eyeIndex;

        public Vector2 eyeOffset;

        [SerializeField]
        private MeshGenerator _eye;

        [SerializeField]
        private Sprite[] _eyeSprites;

        [SerializeField]
        private AnimationIndex _eyeAnimations;

        /// <summary>
        /// Emote eye frames are chosen when the eye index is 12 or more, at eye index minus 12, so
        /// eye index 14 shows emote sprite 2.
        /// </summary>
        [SerializeField]
        private Sprite[] _eyeEmoteSprites;

        [HideInInspector]
        public bool male = true;

        [SerializeField]
        [Header("Other Clothing")]
        private MeshGenerator _gloves;

        [SerializeField]
        private Sprite[] _glovesSprites;

        [SerializeField]
        private MeshGenerator _backGloves;

        [SerializeField]
        private Sprite[] _backGlovesSprites;

        [SerializeField]
        private MeshGenerator _sleeves;

        [SerializeField]
        private Sprite[] _sleevesSprites;

        [SerializeField]
        private MeshGenerator _hat;

        [SerializeField]
        private Sprite[] _hatSprites;

        [SerializeField]
        private MeshGenerator _hair;

        [SerializeField]
        private Sprite[] _hairSprites;

        [SerializeField]
        private MeshGenerator _ears;

        [SerializeField]
        private Sprite[] _earsSprites;

        [SerializeField]
        private MeshGenerator _chestArmor;

        [SerializeField]
        private Sprite[] _chestArmorSprites;

        [SerializeField]
        private MeshGenerator _pants;

        [SerializeField]
        private Sprite[] _pantsSprites;

        [SerializeField]
        private MeshGenerator _tail;

        [SerializeField]
        private Sprite[] _tailSprites;

        [SerializeField]
        private MeshGenerator _back;

        [SerializeField]
        private Sprite[] _backSprites;

        [SerializeField]
        private MeshGenerator _overlay;

        [SerializeField]
        private Sprite[] _overlaySprites;

        [SerializeField]
        private MeshGenerator _face;

        [SerializeField]
        private Sprite[] _faceSprites;

        /// <summary>
        /// Glow layers reuse the sprite array of their base layer at a shifted index and get no
        /// sprite array of their own.
        /// </summary>
        [SerializeField] private MeshGenerator _hatGlow;
        [SerializeField] private MeshGenerator _eyeGlow;
        [SerializeField] private MeshGenerator _wingGlow;
        [SerializeField] private MeshGenerator _hairGlow;

        /// <summary>
        /// Anchor for a held item, positioned by UpdateTransform 15 pixels above the chest offset
        /// and kept active every frame.
        /// </summary>
        [SerializeField]
        private Transform _useItem;

        [SerializeField]
        private Player _player;

        /// <summary>
        /// Only a helmet's clothing data or unequipping a hat changes this; LateUpdate reads it to
        /// hide hair and ears or to pick the hat's sort order.
        /// </summary>
        private HatType _hatType;
        /// <summary>
        /// Per-instance phase in seconds, 0 to 10, added to the clock in the hair, hat and wing
        /// frame calculations so several players do not animate in step.
        /// </summary>
        private float randomTimeOffset;

        /// <summary>
        /// Applied to this object's own local position in LateUpdate, with the y value split
        /// between y and z like the layer offsets.
        /// </summary>
        public Vector2 Offset { get; set; }
        public IList<string> styleData;
        /// <summary>
        /// Compared against PlayerSpecies values cast to byte or int to choose the Naga, Lomi and
        /// Feran/Croaken branches in LateUpdate.
        /// </summary>
        public byte race;

        /// <summary>
        /// When set, LateUpdate shifts the head index down by one direction before the other layers
        /// read it.
        /// </summary>
        public bool rotateChestDirection;

        /// <summary>
        /// When set, LateUpdate replaces the arm and leg frames with a fixed pose chosen by the
        /// head index.
        /// </summary>
        public bool grabAnimation;

        /// <summary>
        /// Set from face clothing data; together with a helmet hat type it hides the face, and it
        /// raises the face's sort order from 16 to 20.
        /// </summary>
        public bool faceOnTopOfHair;

        /// <summary>
        /// Set from face clothing data; picks 29.5 instead of 16 as the face's sort order when
        /// facing direction 0.
        /// </summary>
        public bool faceBehindHairWhenFacingNorth;

        private void Awake()
        {
            // Range is in seconds because the result is added directly to Time.timeSinceLevelLoad.
            randomTimeOffset = UnityEngine.Random.Range(0f, 10f);
        }


        /// <summary>
        /// Shows one layer at one frame. The layer is hidden instead when the index is negative or
        /// past the array, or when no sprites are set, so passing -1 or null is how callers turn a
        /// layer off. Two sort orders are given because facing direction 0 uses its own.
        /// </summary>
        private void UpdateBodyPart(MeshGenerator renderer, Sprite[] sprites, int index, Vector2 offset,
            float sortingOrder, float northSortingOrder)
        {
            // Hiding on a bad index lets derived indexes such as glow frames run past a short
            // sprite array without throwing; the layer simply disappears.
            if (index < 0 || sprites == null || index >= sprites.Length)
            {
                renderer.gameObject.SetActive(false);
                return;
            }

            renderer.gameObject.SetActive(true);
            renderer.sprite = sprites[index];
            // The pixel offset's y is split across y and negative z, each divided by the square
            // root of 2. An offset of (2, 4) gives (2, 2.83, -2.83), then scaled by PIXEL_WIDTH.
            renderer.transform.localPosition = new Vector3(offset.x, offset.y / Mathf.Sqrt(2), -offset.y / Mathf.Sqrt(2)) * Constants.PIXEL_WIDTH;
            // The sort order becomes a tiny shift of minus order times 0.0001 along both y and z.
            // Order 14 moves the layer by -0.0014 on each axis, and a higher order moves it
            // further, which separates overlapping layers without visibly moving them.
            var sorting = -((int)_player.facingDirection == 0 ? northSortingOrder : sortingOrder) * 0.0001f;
            renderer.transform.localPosition += new Vector3(0, sorting, sorting);
        }

        /// <summary>
        /// Same placement and depth shift as UpdateBodyPart for a plain transform, with no sprite
        /// and no hiding.
        /// </summary>
        private void UpdateTransform(Transform trans, Vector2 offset, float sortingOrder, float northSortingOrder)
        {
            trans.gameObject.SetActive(true);
            trans.localPosition = new Vector3(offset.x, offset.y / Mathf.Sqrt(2), -offset.y / Mathf.Sqrt(2)) * Constants.PIXEL_WIDTH;
            var sorting = -((int)_player.facingDirection == 0 ? northSortingOrder : sortingOrder) * 0.0001f;
            trans.localPosition += new Vector3(0, sorting, sorting);
        }

        /// <summary>
        /// Runs after other updates each frame so it reads the AnimationIndex values already set
        /// for this frame. The Button attribute also lets it be run by hand from the inspector.
        /// </summary>
        [Button]
        public void LateUpdate()
        {
            // The whole rig's Offset is applied in the parent's units, without the PIXEL_WIDTH
            // factor used for the layers below.
            transform.localPosition = new Vector3(Offset.x, Offset.y / Mathf.Sqrt(2), -Offset.y / Mathf.Sqrt(2));
            
            // Bottom arms take only an index here; every arm and arm-clothing layer is later
            // placed with chestOffset.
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

            // Rotation must run before the grab pose because GrabAnimation picks its frames from
            // the rotated head index.
            if (rotateChestDirection)
            {
                RotatedHeadIndex();
            }

            if (grabAnimation)
            {
                GrabAnimation();
            }

            // The Naga branch rewrites leg and arm indexes and every offset, so it must run before
            // any layer below reads them. It also sorts the chest at 8 instead of 10.
            if (race == (byte)PlayerSpecies.Naga)
            {
                HandleNagaAnimations();
                UpdateBodyPart(_chest, _chestSprites, chestIndex, chestOffset, 8, 8);
                UpdateBodyPart(_leg, _legSprites, legIndex, legOffset, 9, 9);
            }
            else
            {
                // Restores the single leg quad each frame, which undoes the two-quad geometry
                // HandleNagaAnimations sets if the race changes.
                _leg.Squares = new List<Square>
                {
                    new()
                    {
                        TopLeft = new Vector3(-20, 52, 52),
                        TopRight = new Vector3(20, 52, 52),
                        BotLeft = new Vector3(-20, 0, 0),
                        BotRight = new Vector3(20, 0, 0)
                    }
                };
                UpdateBodyPart(_chest, _chestSprites, chestIndex, chestOffset, 10, 10);
                UpdateBodyPart(_leg, _legSprites, legIndex, legOffset, 9, 9);
            }

            UpdateBodyPart(_head, _headSprites, headIndex, headOffset, 14, 14);
            UpdateBodyPart(_topArms, _topArmSprites, topArmIndex, chestOffset, 21, 21);
            UpdateBodyPart(_bottomArm, _bottomArmSprites, bottomArmIndex, chestOffset, 6.0f, 6.0f);

            UpdateBodyPart(_mouth, _mouthSprites, mouthIndex, headOffset, 17.0f, 17.0f);
            // Eye indexes 0 to 11 come from the regular eye sheet, and 12 and up from the emote
            // sheet. A Lomi eye uses sort order 33 except when facing direction 0, where it uses
            // 18.
            if (eyeIndex >= 12)
            {
                UpdateBodyPart(_eye, _eyeEmoteSprites, eyeIndex - 12, headOffset, race == (int)PlayerSpecies.Lomi ? 33 : 18, 18);
            }
            else
            {
                UpdateBodyPart(_eye, _eyeSprites, eyeIndex, headOffset, race == (int)PlayerSpecies.Lomi ? 33 : 18, 18);
            }
            // Eye glow frames sit 12 after the matching eye frame in the same regular array, so
            // eye 3 glows with sprite 15. An index of -1 hides the glow, and an array too short
            // for the shifted index hides it too.
            UpdateBodyPart(_eyeGlow, _eyeSprites, eyeIndex == -1 ? -1 : eyeIndex + 12, headOffset, 21, 21);

            // Gloves, back gloves and sleeves are driven by the same arm indexes, so their sheets
            // must line up frame for frame with the arm sheets.
            UpdateBodyPart(_gloves, _glovesSprites, topArmIndex, chestOffset, 23f, 23f);
            UpdateBodyPart(_backGloves, _backGlovesSprites, bottomArmIndex, chestOffset, 8f, 8f);
            UpdateBodyPart(_sleeves, _sleevesSprites, topArmIndex, chestOffset, 22f, 22f);

            // Starts as the head frame and is replaced by an animated frame only for 20- or
            // 24-sprite hair sheets.
            int _hairIndex = headIndex;
            if (race == (int)PlayerSpecies.Lomi)
            {
                // Lomi hair has five frames per head index, advanced six times a second. With head
                // index 2 at 1.0 s, 2*5 + 6%5 gives 11, and the glow, 20 frames later, gives 31.
                UpdateBodyPart(_hair, _hairSprites, headIndex * 5 + (int)(Time.timeSinceLevelLoad * 6) % 5, headOffset, 19, 28);
                UpdateBodyPart(_hairGlow, _hairSprites, headIndex * 5 + (int)(Time.timeSinceLevelLoad * 6) % 5 + 20, headOffset, 22, 29);
            }
            else
            {
                // With no hair sprites set, the hair layer is not updated this frame and keeps
                // whatever sprite and visibility it had.
                if (_hairSprites != null)
                {
                    if (_hairSprites.Length == 24 || _hairSprites.Length == 20)
                    {
                        _hairIndex = GetAnimatedHairIndex();
                    }

                    // A hat uses the hair frame 16 after the head frame, a helmet hides the hair
                    // by passing null, and any other hat type uses the possibly animated hair
                    // index.
                    switch (_hatType)
                    {
                        case HatType.Hat:
                            UpdateBodyPart(_hair, _hairSprites, headIndex + 16, headOffset, 19, 28);
                            break;
                        case HatType.Helmet:
                            UpdateBodyPart(_hair, null, headIndex, headOffset, 19, 28);
                            break;
                        default:
                            UpdateBodyPart(_hair, _hairSprites, _hairIndex, headOffset, 19, 28);
                            break;
                    }
                }

                // Non-Lomi hair has no glow, so the glow layer is always hidden here.
                UpdateBodyPart(_hairGlow, _hairSprites, -1, headOffset, 22, 29);
            }

            _hair.SetDefault();
            // Hat sheets of exactly 16 sprites are animated; any other size shows the head frame
            // directly. Horns sort at 18 instead of 29 when facing direction 0.
            UpdateBodyPart(_hat, _hatSprites, _hatSprites != null && _hatSprites.Length == 16 ? GetAnimatedHatIndex() : headIndex, headOffset,
                20, _hatType == HatType.Horns ? 18 : 29);
            _hat.SetDefault();
            // The hat glow appears only for 8-sprite hat sheets and is indexed by the chest frame
            // plus 4, so chest index 1 shows sprite 5.
            UpdateBodyPart(_hatGlow, _hatSprites, _hatSprites != null && _hatSprites.Length == 8 ? chestIndex + 4 : -1, headOffset, 21, 30);
            _hatGlow.SetDefault();


            // A helmet hides the ears by forcing the index to -1.
            int earsIndex = headIndex;
            if (_hatType == HatType.Helmet)
            {
                earsIndex = -1;
            }

            // Feran and Croaken ears sort at 21 in every direction except 0; all other races keep
            // 15 in every direction.
            if (race == (int)PlayerSpecies.Feran || race == (int)PlayerSpecies.Croaken)
            {
                UpdateBodyPart(_ears, _earsSprites, earsIndex, headOffset, 21f, 15f);
            }
            else
            {
                UpdateBodyPart(_ears, _earsSprites, earsIndex, headOffset, 15f, 15f);
            }

            UpdateBodyPart(_chestArmor, _chestArmorSprites, chestIndex, chestOffset, 13f, 13f);

            // Naga have no pants layer; null sprites hide it whatever is equipped.
            if (race == (int)PlayerSpecies.Naga)
            {
                UpdateBodyPart(_pants, null, legIndex, legOffset, 11f, 11f);
            }
            else
            {
                UpdateBodyPart(_pants, _pantsSprites, legIndex, legOffset, 11f, 11f);
            }

            // A null back sheet counts as 0 sprites and takes the 4-frames-per-direction path;
            // UpdateBodyPart then hides the layer.
            int backIndex = GetAnimatedWingIndex(_backSprites != null ? _backSprites.Length : 0);
            UpdateBodyPart(_back, _backSprites, backIndex, chestOffset, 1, 31);
            _back.SetDefault();
            // Wing glow frames sit 16 after the wing frame in the same back array.
            UpdateBodyPart(_wingGlow, _backSprites, backIndex + 16, chestOffset, 2, 32);
            // Tail sheets with more than 4 sprites hold 4 frames per chest index, advanced four
            // times a second. Chest index 2 at 0.6 s gives 8 + 2%4 = 10. Smaller sheets show the
            // chest index directly.
            UpdateBodyPart(_tail, _tailSprites,
                _tailSprites != null && _tailSprites.Length > 4 ? chestIndex * 4 + (int)(Time.timeSinceLevelLoad * 4) % 4 : chestIndex,
                legOffset, 2f, 27.5f);
            // The overlay always shows its first sprite on top at order 50, and is hidden when no
            // overlay sprites are set.
            UpdateBodyPart(_overlay, _overlaySprites, 0, legOffset, 50f, 50f);

            // A face drawn on top of the hair is hidden entirely under a helmet.
            var faceSprites = faceOnTopOfHair && _hatType == HatType.Helmet
                ? null
                : _faceSprites;
            UpdateBodyPart(_face, faceSprites, headIndex, headOffset, faceOnTopOfHair ? 20f : 16f,
                faceBehindHairWhenFacingNorth ? 29.5f : 16f);
            // The item anchor sorts at 20.5 but at 0 when facing direction 0.
            UpdateTransform(_useItem, chestOffset + new Vector2(0, 15f), 20.5f, 0);
        }

        /// <summary>
        /// Shifts head indexes 0 to 3 down by one with wrap-around: 0 becomes 3 and 1 becomes 0.
        /// Other values are left as they are.
        /// </summary>
        void RotatedHeadIndex()
        {
            if (rotateChestDirection)
            {
                switch (headIndex)
                {
                    case 0: headIndex = 3; break;
                    case 1: headIndex = 0; break;
                    case 2: headIndex = 1; break;
                    case 3: headIndex = 2; break;
                }
            }
        }

        /// <summary>
        /// Fixes a grab pose per head index: arm frames 10, 25, 40, 55 and leg frames 2, 8, 14, 20,
        /// stepping 15 arm frames and 6 leg frames per head index. Other head indexes leave the
        /// animator's frames untouched.
        /// </summary>
        void GrabAnimation()
        {
            if (grabAnimation)
            {
                switch (headIndex)
                {
                    case 0:
                    {
                        topArmIndex = 10;
                        legIndex = 2;
                        break;
                    }
                    case 1:
                    {
                        topArmIndex = 25;
                        legIndex = 8;
                        break;
                    }
                    case 2:
                    {
                        topArmIndex = 40;
                        legIndex = 14;
                        break;
                    }
                    case 3:
                    {
                        topArmIndex = 55;
                        legIndex = 20;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces one layer's sprite array and material and rebuilds its extra child objects. A
        /// null material loads a default from Resources: the Breath material for legs, arms,
        /// gloves, chest armor, body and pants, and NoBreath for the rest. Layers not listed here
        /// are ignored.
        /// </summary>
        public void SetClothingLayer(ClothingLayer clothingLayer, Sprite[] sprites, Material material,
            GameObject extra)
        {
            switch (clothingLayer)
            {
                case ClothingLayer.Legs:
                    _legSprites = sprites;
                    _leg.shader = material == null ? Resources.Load<Material>("Materials/PlayerMaterial_Breath") : material;
                    InstantiateExtra(extra, _leg.transform);
                    break;
                case ClothingLayer.FrontArms:
                    _topArmSprites = sprites;
                    _topArms.shader = material == null ? Resources.Load<Material>("Materials/PlayerMaterial_Breath") : material;
                    InstantiateExtra(extra, _topArms.transform);
                    break;
                case ClothingLayer.BackArms:
                    _bottomArmSprites = sprites;
                    _bottomArm.shader = material == null ? Resources.Load<Material>("Materials/PlayerMaterial_Breath") : material;
                    InstantiateExtra(extra, _bottomArm.transform);
                    break;
                case ClothingLayer.FrontGloves:
                    _glovesSprites = sprites;
                    _gloves.shader = material == null ? Resources.Load<Material>("Materials/PlayerMaterial_Breath") : material;
                    InstantiateExtra(extra, _gloves.transform);
                    break;
                case ClothingLayer.BackGloves:
                    _backGlovesSprites = sprites;
                    _backGloves.shader = material == null ? Resources.Load<Material>("Materials/PlayerMaterial_Breath") : material;
                    InstantiateExtra(extra, _backGloves.transform);
                    break;
                case ClothingLayer.Back:
                    _backSprites = sprites;
                    _back.shader = material == null ? Resources.Load<Material>("Materials/PlayerMaterial_NoBreath") : material;
                    InstantiateExtra(extra, _back.transform);
                    break;
                case ClothingLayer.Tail:
                    _tailSprites = sprites;
                    _tail.shader = material == null ? Resources.Load<Material>("Materials/PlayerMaterial_NoBreath") : material;
                    InstantiateExtra(extra, _tail.transform);
                    break;
                case ClothingLayer.FrontSleeves:
                    _sleevesSprites = sprites;
                    _sleeves.shader = material == null ? Resources.Load<Material>("Materials/PlayerMaterial_NoBreath") : material;
                    InstantiateExtra(extra, _sleeves.transform);
                    break;
                case ClothingLayer.Hat:
                    _hatSprites = sprites;
                    _hat.shader = material == null ? Resources.Load<Material>("Materials/PlayerMaterial_NoBreath") : material;
                    InstantiateExtra(extra, _hat.transform);
                    break;
                case ClothingLayer.Hair:
                    _hairSprites = sprites;
                    _hair.shader = material == null ? Resources.Load<Material>("Materials/PlayerMaterial_NoBreath") : material;
                    InstantiateExtra(extra, _hair.transform);
                    break;
                case ClothingLayer.Eyes:
                    _eyeSprites = sprites;
                    _eye.shader = material == null ? Resources.Load<Material>("Materials/PlayerMaterial_NoBreath") : material;
                    InstantiateExtra(extra, _eye.transform);
                    break;
                case ClothingLayer.Mouth:
                    _mouthSprites = sprites;
                    _mouth.shader = material == null ? Resources.Load<Material>("Materials/PlayerMaterial_NoBreath") : material;
                    InstantiateExtra(extra, _mouth.transform);
                    break;
                case ClothingLayer.Ears:
                    _earsSprites = sprites;
                    _ears.shader = material == null ? Resources.Load<Material>("Materials/PlayerMaterial_NoBreath") : material;
                    InstantiateExtra(extra, _ears.transform);
                    break;
                case ClothingLayer.Head:
                    _headSprites = sprites;
                    _head.shader = material == null ? Resources.Load<Material>("Materials/PlayerMaterial_NoBreath") : material;
                    InstantiateExtra(extra, _head.transform);
                    break;
                // Chest clothing goes to the chest armor layer, while Body replaces the base chest
                // sprites.
                case ClothingLayer.Chest:
                    _chestArmorSprites = sprites;
                    _chestArmor.shader = material == null ? Resources.Load<Material>("Materials/PlayerMaterial_Breath") : material;
                    InstantiateExtra(extra, _chestArmor.transform);
                    break;
                case ClothingLayer.Body:
                    _chestSprites = sprites;
                    _chest.shader = material == null ? Resources.Load<Material>("Materials/PlayerMaterial_Breath") : material;
                    InstantiateExtra(extra, _chest.transform);
                    break;
                case ClothingLayer.Pants:
                    _pantsSprites = sprites;
                    _pants.shader = material == null ? Resources.Load<Material>("Materials/PlayerMaterial_Breath") : material;
                    InstantiateExtra(extra, _pants.transform);
                    break;
                case ClothingLayer.Overlay:
                    _overlaySprites = sprites;
                    _overlay.shader = material == null ? Resources.Load<Material>("Materials/PlayerMaterial_NoBreath") : material;
                    InstantiateExtra(extra, _overlay.transform);
                    break;
                case ClothingLayer.Face:
                    _faceSprites = sprites;
                    _face.shader = material == null ? Resources.Load<Material>("Materials/PlayerMaterial_NoBreath") : material;
                    InstantiateExtra(extra, _face.transform);
                    break;
            }
        }

        /// <summary>
        /// Destroys every existing child of the layer before adding the new extra, so passing null
        /// simply clears earlier extras.
        /// </summary>
        void InstantiateExtra(GameObject extra, Transform layer)
        {
            // Destroy removes objects only at the end of the frame, so the children stay in place
            // while this loop walks them.
            foreach (Transform child in layer.transform)
            {
                Destroy(child.gameObject);
            }

            if (extra != null)
            {
                // Instantiate with a parent treats the given position as a world position, so the
                // next line resets the copy's local position to the prefab's local position.
                var extraObject = Instantiate(extra, extra.transform.localPosition, Quaternion.identity, layer.transform);
                extraObject.transform.localPosition = extra.transform.localPosition;
            }
        }


        /// <summary>
        /// Looks up the armor's style for the matching layer and applies it. When no style is
        /// found, the player's own look for that slot is restored through UnequipArmor. Armor types
        /// not listed do nothing.
        /// </summary>
        public void EquipArmor(ArmorData armorData)
        {
            ClothingLayerData clothingLayerData;
            switch (armorData.armorType)
            {
                case ArmorType.Chest:
                    clothingLayerData =
                        CharacterClothingStyles.Instance.GetStyle(ClothingLayer.Chest, armorData.Style);
                    if (clothingLayerData == null)
                    {
                        UnequipArmor(armorData.armorType);
                        return;
                    }

                    SetClothingLayer(clothingLayerData);
                    break;
                case ArmorType.Pants:
                    clothingLayerData = CharacterClothingStyles.Instance.GetStyle(ClothingLayer.Pants, armorData.Style);
                    if (clothingLayerData == null)
                    {
                        UnequipArmor(armorData.armorType);
                        return;
                    }

                    SetClothingLayer(clothingLayerData);
                    break;
                // Gloves are looked up by the front-glove layer; the style data itself may carry
                // both glove layers.
                case ArmorType.Gloves:
                    clothingLayerData =
                        CharacterClothingStyles.Instance.GetStyle(ClothingLayer.FrontGloves, armorData.Style);
                    if (clothingLayerData == null)
                    {
                        UnequipArmor(armorData.armorType);
                        return;
                    }

                    SetClothingLayer(clothingLayerData);
                    break;
                case ArmorType.Hat:
                    clothingLayerData = CharacterClothingStyles.Instance.GetStyle(ClothingLayer.Hat, armorData.Style);
                    if (clothingLayerData == null)
                    {
                        UnequipArmor(armorData.armorType);
                        return;
                    }

                    SetClothingLayer(clothingLayerData);
                    break;
                case ArmorType.Back:
                    clothingLayerData = CharacterClothingStyles.Instance.GetStyle(ClothingLayer.Back, armorData.Style);
                    if (clothingLayerData == null)
                    {
                        UnequipArmor(armorData.armorType);
                        return;
                    }

                    SetClothingLayer(clothingLayerData);
                    break;
            }
        }

        /// <summary>
        /// Restores the player's own style for the slot, or clears the slot's layers when the
        /// player has none.
        /// </summary>
        public void UnequipArmor(ArmorType armorType)
        {
            // Nothing is restored while the clothing loader reports its clothing as loaded.
            if (ClothingLoader.Instance.LoadedClothing)
            {
                return;
            }

            ClothingLayerData clothingLayerData;
            switch (armorType)
            {
                case ArmorType.Chest:
                    clothingLayerData = CharacterClothingStyles.Instance.GetPlayerStyle(_player.AnimationLayers, ClothingLayer.Chest);
                    if(clothingLayerData == null)
                    {
                        // Clearing the chest also clears the front sleeves, so no sleeve from the
                        // removed armor is left drawn.
                        SetClothingLayer(ClothingLayer.Chest, null, null, null);
                        SetClothingLayer(ClothingLayer.FrontSleeves, null, null, null);
                        return;
                    }
                    SetClothingLayer(clothingLayerData);
                    break;
                case ArmorType.Pants:
                    clothingLayerData = CharacterClothingStyles.Instance.GetPlayerStyle(_player.AnimationLayers, ClothingLayer.Pants);
                    if(clothingLayerData == null)
                    {
                        SetClothingLayer(ClothingLayer.Pants, null, null, null);
                        return;
                    }
                    SetClothingLayer(clothingLayerData);
                    break;
                case ArmorType.Gloves:
                    clothingLayerData = CharacterClothingStyles.Instance.GetPlayerStyle(_player.AnimationLayers, ClothingLayer.FrontGloves);
                    if(clothingLayerData == null)
                    {
                        // Both glove layers are cleared, because gloves are drawn on the front and
                        // back arms.
                        SetClothingLayer(ClothingLayer.FrontGloves, null, null, null);
                        SetClothingLayer(ClothingLayer.BackGloves, null, null, null);
                        return;
                    }
                    SetClothingLayer(clothingLayerData);
                    break;
                case ArmorType.Hat:
                    // A removed helmet no longer hides the hair; the player's own hat sets it again.
                    _hatType = HatType.Default;
                    clothingLayerData = CharacterClothingStyles.Instance.GetPlayerStyle(_player.AnimationLayers, ClothingLayer.Hat);
                    if(clothingLayerData == null)
                    {
                        SetClothingLayer(ClothingLayer.Hat, null, null, null);
                        return;
                    }
                    SetClothingLayer(clothingLayerData);
                    break;
                case ArmorType.Back:
                    clothingLayerData = CharacterClothingStyles.Instance.GetPlayerStyle(_player.AnimationLayers, ClothingLayer.Back);
                    if(clothingLayerData == null)
                    {
                        SetClothingLayer(ClothingLayer.Back, null, null, null);
                        return;
                    }
                    SetClothingLayer(clothingLayerData);
                    break;
            }
        }

        /// <summary>
        /// Forwards one layer entry to the layer-level overload, which hides the layer when the
        /// entry's sprites are null.
        /// </summary>
        public void SetClothingLayer(ClothingLayerInfo clothingLayerInfo, Material material = null,
            GameObject extra = null)
        {
            SetClothingLayer(clothingLayerInfo.clothingLayer, clothingLayerInfo.sprites, material, extra);
        }

        /// <summary>
        /// Applies every layer in the data with the data's shared material and extra, so each layer
        /// gets its own copy of the extra object.
        /// </summary>
        public void SetClothingLayer(ClothingLayerData clothingLayerData)
        {
            foreach (ClothingLayerInfo clothingLayerInfo in clothingLayerData.ClotherLayerInfo)
            {
                SetClothingLayer(clothingLayerInfo, clothingLayerData.material, clothingLayerData.extra);
            }

            // Only helmet data sets the hat type, and only face data sets the face flags. Other
            // data leaves both as they were, so a hat type stays in place until a hat is
            // unequipped.
            if (clothingLayerData.isHelmet)
            {
                _hatType = clothingLayerData.HatHair;
            }
            else if (clothingLayerData.isFace)
            {
                faceOnTopOfHair = clothingLayerData.faceOnTopOfHair;
                faceBehindHairWhenFacingNorth = clothingLayerData.faceBehindHairWhenFacingNorth;
            }
        }

        /// <summary>
        /// Replaces the legs with two quads: the upper one from y 48 to 2, and a lower one from y 2
        /// down to -18 with z held at 2. It then remaps the leg frame to the Naga sheet, sets a
        /// chest offset for that frame, and gives the head, arms, eyes and mouth the same offset.
        /// </summary>
        private void HandleNagaAnimations()
        {
            // Override leg generation
            _leg.Squares = new List<Square>
            {
                new()
                {
                    TopLeft = new Vector3(-30, 48, 48),
                    TopRight = new Vector3(30, 48, 48),
                    BotLeft = new Vector3(-30, 2, 2),
                    BotRight = new Vector3(30, 2, 2)
                },
                new()
                {
                    TopLeft = new Vector3(-30, 2, 2),
                    TopRight = new Vector3(30, 2, 2),
                    BotLeft = new Vector3(-30, -18, 2),
                    BotRight = new Vector3(30, -18, 2)
                }
            };


            // Marks the first five arm frames of each 15-frame block (0-4, 15-19, 30-34, 45-49),
            // which the charge cases below replace with alternating frames.
            bool armsHavePulledGraphic = false;
            switch (topArmIndex)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 30:
                case 31:
                case 32:
                case 33:
                case 34:
                case 45:
                case 46:
                case 47:
                case 48:
                case 49:
                    armsHavePulledGraphic = true;
                    break;
            }
            
            // Incoming leg frames come in blocks of six: frame 0 and frame 5 of each block map to
            // fixed frames, and frames 1 to 4 map to an 8-frame loop. For example, 6 becomes 10
            // and 11 becomes 11. Values not listed keep their index.
            switch (legIndex)
            {
                // Default
                case 0:
                    legIndex = 0;
                    break;
                case 6:
                    legIndex = 10;
                    break;
                case 12:
                    legIndex = 20;
                    break;
                case 18:
                    legIndex = 30;
                    break;
                // Attack
                case 5:
                    legIndex = 1;
                    break;
                case 11:
                    legIndex = 11;
                    break;
                case 17:
                    legIndex = 21;
                    break;
                case 23:
                    legIndex = 31;
                    break;
                // Charge
                case 1:
                case 2:
                case 3:
                case 4:
                    // The loop advances six frames a second across 8 frames, so legIndex 3 at 0.5
                    // s gives 2 + 3%8 = 5.
                    legIndex = 2 + (int)(Time.timeSinceLevelLoad * 6) % 8;
                    if (armsHavePulledGraphic)
                    {
                        // Arm frames alternate between two sprites every two thirds of a second.
                        // At 0.5 s, 0.75 + 1 truncates to 1, giving frame 3; at 1.0 s, 2.5
                        // truncates to 2, giving frame 2. The back arm is hidden in this case.
                        topArmIndex = 2 + (int)(Time.timeSinceLevelLoad * 6 / 4 + 1) % 2;
                        bottomArmIndex = -1;
                    }

                    break;
                case 7:
                case 8:
                case 9:
                case 10:
                    legIndex = 12 + (int)(Time.timeSinceLevelLoad * 6) % 8;
                    if (armsHavePulledGraphic)
                    {
                        topArmIndex = 17 + (int)(Time.timeSinceLevelLoad * 6 / 4 + 1) % 2;
                        bottomArmIndex = 2 + (int)(Time.timeSinceLevelLoad * 6 / 4 + 1) % 2;
                    }

                    break;
                case 13:
                case 14:
                case 15:
                case 16:
                    legIndex = 22 + (int)(Time.timeSinceLevelLoad * 6) % 8;
                    if (armsHavePulledGraphic)
                    {
                        topArmIndex = 32 + (int)(Time.timeSinceLevelLoad * 6 / 4 + 1) % 2;
                        bottomArmIndex = -1;
                    }

                    break;
                case 19:
                case 20:
                case 21:
                case 22:
                    legIndex = 32 + (int)(Time.timeSinceLevelLoad * 6) % 8;
                    if (armsHavePulledGraphic)
                    {
                        topArmIndex = 47 + (int)(Time.timeSinceLevelLoad * 6 / 4 + 1) % 2;
                        bottomArmIndex = 6 + (int)(Time.timeSinceLevelLoad * 6 / 4 + 1) % 2;
                    }

                    break;
            }


            // Each Naga leg frame from 0 to 39 has a chest shift. In a loop such as 2 to 9, x runs
            // 0, 1, 2, 1, 0, -1, -2, -1 with y at -1. Frames outside 0 to 39 keep the animator's
            // chest offset.
            switch (legIndex)
            {
                case 0:
                    chestOffset = new Vector2(0, 0);
                    break;
                case 1:
                    chestOffset = new Vector2(0, 0);
                    break;
                case 2:
                    chestOffset = new Vector2(0, -1);
                    break;
                case 3:
                    chestOffset = new Vector2(1, -1);
                    break;
                case 4:
                    chestOffset = new Vector2(2, -1);
                    break;
                case 5:
                    chestOffset = new Vector2(1, -1);
                    break;
                case 6:
                    chestOffset = new Vector2(0, -1);
                    break;
                case 7:
                    chestOffset = new Vector2(-1, -1);
                    break;
                case 8:
                    chestOffset = new Vector2(-2, -1);
                    break;
                case 9:
                    chestOffset = new Vector2(-1, -1);
                    break;
                case 10:
                    chestOffset = new Vector2(0, 0);
                    break;
                case 11:
                    chestOffset = new Vector2(0, 0);
                    break;
                case 12:
                    chestOffset = new Vector2(0, -1);
                    break;
                case 13:
                    chestOffset = new Vector2(0, -2);
                    break;
                case 14:
                    chestOffset = new Vector2(0, -2);
                    break;
                case 15:
                    chestOffset = new Vector2(0, -1);
                    break;
                case 16:
                    chestOffset = new Vector2(0, -1);
                    break;
                case 17:
                    chestOffset = new Vector2(0, 0);
                    break;
                case 18:
                    chestOffset = new Vector2(0, 0);
                    break;
                case 19:
                    chestOffset = new Vector2(0, -1);
                    break;
                case 20:
                    chestOffset = new Vector2(0, 0);
                    break;
                case 21:
                    chestOffset = new Vector2(0, 0);
                    break;
                case 22:
                    chestOffset = new Vector2(0, -1);
                    break;
                case 23:
                    chestOffset = new Vector2(-1, -1);
                    break;
                case 24:
                    chestOffset = new Vector2(-2, -1);
                    break;
                case 25:
                    chestOffset = new Vector2(-1, -1);
                    break;
                case 26:
                    chestOffset = new Vector2(0, -1);
                    break;
                case 27:
                    chestOffset = new Vector2(1, -1);
                    break;
                case 28:
                    chestOffset = new Vector2(2, -1);
                    break;
                case 29:
                    chestOffset = new Vector2(1, -1);
                    break;
                case 30:
                    chestOffset = new Vector2(0, 0);
                    break;
                case 31:
                    chestOffset = new Vector2(0, 0);
                    break;
                case 32:
                    chestOffset = new Vector2(0, -1);
                    break;
                case 33:
                    chestOffset = new Vector2(0, -2);
                    break;
                case 34:
                    chestOffset = new Vector2(0, -2);
                    break;
                case 35:
                    chestOffset = new Vector2(0, -1);
                    break;
                case 36:
                    chestOffset = new Vector2(0, -1);
                    break;
                case 37:
                    chestOffset = new Vector2(0, 0);
                    break;
                case 38:
                    chestOffset = new Vector2(0, 0);
                    break;
                case 39:
                    chestOffset = new Vector2(0, -1);
                    break;
            }

            // Head, eyes and mouth follow the chest so the upper body moves as one piece with the
            // Naga body.
            headOffset = chestOffset;
            armOffset = chestOffset;
            eyeOffset = chestOffset;
            mouthOffset = chestOffset;
        }


        /// <summary>
        /// Used only for 20- or 24-sprite hair sheets: four frames per head index, picked from a
        /// clock running five ticks a second.
        /// </summary>
        private int GetAnimatedHairIndex()
        {
            // Idle, the clock repeats every 20 ticks, so frames 0 to 3 play once and frame 0 then
            // holds for 16 ticks. Moving faster than 0.1 or airborne, it repeats every 4 ticks.
            var index = (int)((Time.timeSinceLevelLoad + randomTimeOffset + 1.25f) * 5) %
                        (_player.Velocity.magnitude > 0.1f || !_player.Grounded ? 4 : 20);
            if (index >= 4)
            {
                index = 0;
            }

            // While moving or airborne, frame 0 is swapped for 2, so the loop reads 2, 1, 2, 3.
            if (_player.Velocity.magnitude > 0.1f || !_player.Grounded)
            {
                if (index == 0)
                    index = 2;
            }

            // With head index 1 and an idle tick of 22, 22 % 20 = 2 gives sprite 6.
            return headIndex * 4 + index;
        }


        /// <summary>
        /// Used only for 16-sprite hats. It works like the hair version with a 0.25 s phase, and
        /// idle it repeats every 12 ticks, so frames 0 to 3 play and frame 0 holds for 8 ticks.
        /// Moving keeps frame 0 in the 4-tick loop.
        /// </summary>
        private int GetAnimatedHatIndex()
        {
            var index = (int)((Time.timeSinceLevelLoad + randomTimeOffset + 0.25f) * 5) %
                        (_player.Velocity.magnitude > 0.1f || !_player.Grounded ? 4 : 12);
            if (index >= 4)
            {
                index = 0;
            }

            return headIndex * 4 + index;
        }

        /// <summary>
        /// Picks the wing frame from the chest index. Grounded, a five-ticks-a-second clock
        /// repeating every 20 ticks plays a short flap and then rests on frame 0; airborne, it
        /// holds frame 2.
        /// </summary>
        private int GetAnimatedWingIndex(int spriteCount)
        {
            int backIndex;
            // A 12-sprite sheet has three frames per chest index. Tick 3 reuses frame 1, so
            // grounded the flap reads 0, 1, 2, 1; chest index 2 airborne gives 2*3 + 2 = 8.
            if (spriteCount == 12)
            {
                if (_player.Grounded)
                {
                    int wingTime = (int)((Time.timeSinceLevelLoad + randomTimeOffset) * 5) % 20;
                    if (wingTime == 3)
                    {
                        wingTime = 1;
                    }

                    if (wingTime >= 4)
                    {
                        wingTime = 0;
                    }

                    backIndex = chestIndex * 3 + wingTime;
                }
                else
                {
                    backIndex = chestIndex * 3 + 2;
                }
            }
            else
            {
                // Any other sheet size is treated as four frames per chest index, with the flap 0,
                // 1, 2, 3 and frame 2 when airborne.
                if (_player.Grounded)
                {
                    int wingTime = (int)((Time.timeSinceLevelLoad + randomTimeOffset) * 5) % 20;
                    if (wingTime >= 4)
                    {
                        wingTime = 0;
                    }

                    backIndex = chestIndex * 4 + wingTime;
                }
                else
                {
                    backIndex = chestIndex * 4 + 2;
                }
            }

            return backIndex;
        }

        private int GetHatIndex(int spriteCount)
        {
            int backIndex;
            if (spriteCount == 12)
            {
                if (_player.Grounded)
                {
                    int wingTime = (int)((Time.timeSinceLevelLoad + randomTimeOffset) * 5) % 20;
                    if (wingTime == 3)
                    {
                        wingTime = 1;
                    }

                    if (wingTime >= 4)
                    {
                        wingTime = 0;
                    }

                    backIndex = chestIndex * 3 + wingTime;
                }
                else
                {
                    backIndex = chestIndex * 3 + 2;
                }
            }
            else
            {
                if (_player.Grounded)
                {
                    int wingTime = (int)((Time.timeSinceLevelLoad + randomTimeOffset) * 5) % 20;
                    if (wingTime >= 4)
                    {
                        wingTime = 0;
                    }

                    backIndex = chestIndex * 4 + wingTime;
                }
                else
                {
                    backIndex = chestIndex * 4 + 2;
                }
            }

            return backIndex;
        }
    }
}
