/*
 * Runs the character creation screen. It builds or loads a CharacterData, fills the UI rows with
 * race, clothing-style and color buttons, and mirrors each choice onto the PlayerAnimationLayers
 * preview. CurrentCharacter stays null until OnEnable finds a current save or GenerateNewCharacter
 * runs, and nearly every other method reads it. Choices go through SetClothingLayerData, which
 * writes the StyleData ids, updates the preview and the per-layer caches, and can refit the other
 * layers. SetRace and Body changes run FindBestClothingFit so that every layer passes
 * IncompatibleLayer for the race and body. AddNewCharacter turns armor-backed styles into
 * inventory items and hands the character to GameSave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Wish
{
    public class CharacterCreation : SerializedMonoBehaviour
    {
        /// <summary>
        /// Text typed here names the character; OnEnable caps it at 18 characters and Update
        /// enables confirming only while it holds non-whitespace text.
        /// </summary>
        public TMP_InputField nameInputField;
        [SerializeField] private PlayerAnimationLayers _layers;

        [SerializeField] private RaceButton raceButtonPrefab;
        [SerializeField] private ClothingImageButton clothingImageButtonPrefab;
        [SerializeField] private ClothingColorButton clothingColorButtonPrefab;
        [SerializeField] private Transform clothingImagesParent;
        [SerializeField] private Transform clothingColorsParent;
        [SerializeField] private GameObject colorsText;
        [SerializeField] private TextMeshProUGUI currentLayerText;
        [SerializeField] public TextMeshProUGUI currentClothingTMP;
        /// <summary>
        /// SetRace indexes entries 6 to 9 directly, so this list needs at least ten buttons.
        /// </summary>
        [SerializeField] private List<UnityEngine.UI.Button> layerButtons;
        [SerializeField] private Sprite activeClothingLayerImageSprite;
        [SerializeField] private Sprite unactiveClothingLayerImageSprite;
        [SerializeField] private Image maleImage;
        [SerializeField] private Image femaleImage;
        [SerializeField] private GameObject forgotToNameCharacterText;

        [SerializeField] private GameObject raceDescription;
        [SerializeField] private TextMeshProUGUI raceDescriptionTMP;
        [SerializeField] private TextMeshProUGUI raceTitleTMP;

        public Dictionary<ClothingColor, Color> ClothingColors = new Dictionary<ClothingColor, Color>();
        public Dictionary<Race, Sprite> RaceSprites = new Dictionary<Race, Sprite>();
        /// <summary>
        /// Fallback style for each layer, which AddNewCharacter swaps in after moving an
        /// armor-backed style into the inventory; it needs an entry for every such layer.
        /// </summary>
        public Dictionary<ClothingLayer, ClothingLayerData> defaultLayers = new Dictionary<ClothingLayer, ClothingLayerData>();
        /// <summary>
        /// SetRace shows this text, so every race that can be chosen needs a key here, since the
        /// Dictionary indexer throws on a missing one.
        /// </summary>
        public Dictionary<Race, string> raceDescriptions = new Dictionary<Race, string>();

        public CharacterData CurrentCharacter { get; private set; }

        /// <summary>
        /// Image currently lit for each layer, so that SetActiveClothingImage can dim it when
        /// another image is chosen.
        /// </summary>
        private Dictionary<ClothingLayer, Image> currentClothingImageButtons = new Dictionary<ClothingLayer, Image>();
        /// <summary>
        /// Maps each shown style, or its colored variant, to its button in the row on screen;
        /// SetClothingImages clears it on each rebuild, and SetClothingColor adds recolored
        /// variants that point at the same buttons.
        /// </summary>
        private Dictionary<ClothingLayerData, ClothingImageButton> clothingImageDictionary = new Dictionary<ClothingLayerData, ClothingImageButton>();
        private Dictionary<Race, RaceButton> raceButtonDictionary = new Dictionary<Race, RaceButton>();
        /// <summary>
        /// Buttons created for each layer; a layer's list is replaced only when that layer is
        /// rebuilt, so lists for other layers can hold destroyed buttons, which SetClothingColor
        /// skips.
        /// </summary>
        private Dictionary<ClothingLayer, List<ClothingImageButton>> clothingImageButtonDictionary = new Dictionary<ClothingLayer, List<ClothingImageButton>>();
        /// <summary>
        /// Selected style for each layer, which can be a colored variant; IncompatibleLayer reads
        /// its Body entry and AddNewCharacter walks every entry.
        /// </summary>
        private Dictionary<ClothingLayer, ClothingLayerData> currentClothingDictionary = new Dictionary<ClothingLayer, ClothingLayerData>();
        /// <summary>
        /// Last color picked for each layer, applied again when that layer's buttons are rebuilt or
        /// its style is reset by FindCompatibleClothing.
        /// </summary>
        private Dictionary<ClothingLayer, ClothingColor> currentClothingColorDictionary = new Dictionary<ClothingLayer, ClothingColor>();
        private Image currentRaceImageButton;

        private void OnEnable()
        {
            // Resumes with the character held by the active save, if there is one; otherwise
            // CurrentCharacter keeps its previous value until GenerateNewCharacter builds one.
            if (GameSave.Instance.CurrentSave != null)
            {
                CurrentCharacter = GameSave.Instance.CurrentSave.characterData;
            }

            nameInputField.characterLimit = 18;
            // While the name field has focus, a pause object keyed "Name" is registered with the
            // main menu player controller, and deselecting the field removes it again.
            nameInputField.onSelect.AddListener(x => {MainMenuController.Instance.mainMenuPlayerController.AddPauseObject("Name"); });
            nameInputField.onDeselect.AddListener(x => {MainMenuController.Instance.mainMenuPlayerController.RemovePauseObject("Name"); });
        }

        private void Update()
        {
            // Runs every frame: a name made only of whitespace counts as no name, which disables
            // the confirm button and shows the reminder.
            bool hasName = !nameInputField.text.IsNullOrWhitespace();

            MainMenuController.Instance.confirmCharacterButton.interactable = hasName;
            forgotToNameCharacterText.SetActive(!hasName);
        }

        public void GenerateNewCharacter()
        {
            CurrentCharacter = new CharacterData()
            {
                characterName = "Player", male = true, position = new SerializedVector2(10, 10), sceneID = 1,
                foodStats = new Dictionary<int, int>(), progress = new Dictionary<int, byte[]>(), race = 0,
            };
            
            // Every StyleData slot is cleared first, one slot per ClothingLayer value, so each
            // layer starts empty before the defaults are picked.
            foreach (ClothingLayer layer in Enum.GetValues(typeof(ClothingLayer)))
            {
                CurrentCharacter.StyleData[(byte) layer] = null;
            }

            CurrentCharacter.characterName = nameInputField.text != string.Empty ? nameInputField.text : "Player";

            foreach (ProfessionType professionType in Enum.GetValues(typeof(ProfessionType)))
            {
                CurrentCharacter.Professions.Add(professionType, new Profession(){ experience = 0});
            }
            
            // Each layer gets its first ordered style id, and the style is cached as current only
            // when the lookup returns a live object; SetCharacterStyles then applies all slots to
            // the preview at once.
            foreach (ClothingLayer layer in Enum.GetValues(typeof(ClothingLayer)))
            {
                CurrentCharacter.styleData[(byte) layer] = CharacterClothingStyles.OrderedIDs[layer][0];
                var style = CharacterClothingStyles.Instance.GetStyle(layer, CurrentCharacter.styleData[(byte) layer]);

                if (style)
                {
                    currentClothingDictionary[layer] = style;
                }
            }
            
            CharacterClothingStyles.Instance.SetCharacterStyles(_layers, CurrentCharacter); 
            
            // The race row is built before SetRace runs, and SetMale runs SetRace again for the
            // stored race, so the clothing is refitted for the male body before the preview player
            // is initialized with the finished data.
            SetRaceImages();
            SetRace(Race.Human);
            SetMale();
            
            MainMenuController.Instance.mainMenuPlayerController.InitializeAsMainMenuPlayer(CurrentCharacter);
        }
        
        public void SetRaceImages()
        {
            raceDescription.SetActive(true);
            // Race buttons share the container with the style buttons, so whatever row was there
            // is destroyed first; Unity's Destroy takes effect at the end of the frame.
            foreach (Transform child in clothingImagesParent)
            {
                Destroy(child.gameObject);
            }
            
            // One button per RaceSprites entry, in dictionary order; each one replaces the earlier
            // mapping for its race.
            foreach (var race in RaceSprites)
            {
                RaceButton clothingImage = Instantiate(raceButtonPrefab, clothingImagesParent);
                raceButtonDictionary[race.Key] = clothingImage;
                clothingImage.SetRaceInfo(race.Key, race.Value);
            }

            // Races have no colors, so the color row is emptied and its header hidden.
            foreach (Transform child in clothingColorsParent)
            {
                Destroy(child.gameObject);
            }

            colorsText.SetActive(false);
            currentLayerText.text = "Race";
            
            // Lights the button for the stored race if one was built for it.
            if (raceButtonDictionary.TryGetValue((Race) CurrentCharacter.race, out RaceButton raceButton))
            {
                raceButton.SetActive();
            }
        }

        public void SetClothingImages(ClothingLayer layer)
        {
            raceDescription.SetActive(false);
            foreach (Transform child in clothingImagesParent)
            {
                Destroy(child.gameObject);
            }
            clothingImageDictionary.Clear();

            // For a Naga, the Tail tab shows the Legs styles instead, and the label switch below
            // then reads "Tails".
            if (CurrentCharacter.race == (int) Race.Naga && layer == ClothingLayer.Tail)
            {
                layer = ClothingLayer.Legs;
            }
            
             // A fresh list replaces this layer's buttons, so SetClothingColor recolors only the
             // buttons from the latest rebuild.
             clothingImageButtonDictionary[layer] = new List<ClothingImageButton>();

            for (int i = 0; i < CharacterClothingStyles.OrderedIDs[layer].Count; i++)
            {
                var id = CharacterClothingStyles.OrderedIDs[layer][i];
                var clothingLayerData = CharacterClothingStyles.ClothingStyles[layer][id];

                // An option is skipped when it is not offered at character select, when
                // IncompatibleLayer rejects it for the race or body, or when it belongs to Body
                // while another layer is shown.
                if (!clothingLayerData.availableAtCharacterSelect)
                {
                    continue;
                }
                    
                if (IncompatibleLayer(clothingLayerData))
                {
                    continue;
                }

                // Do not Include Body Options (Since those are shared across layers) //
                if (clothingLayerData.ClotherLayerInfo[0].clothingLayer == ClothingLayer.Body && layer != ClothingLayer.Body)
                {
                    continue;
                }

                // When this layer has both a current style and a remembered color, each option is
                // shown in that color if it has such a variant; otherwise its base style is kept.
                if (currentClothingDictionary.TryGetValue(layer, out var currentClothingLayerData) && currentClothingColorDictionary.TryGetValue(layer, out var clothingColor))
                {
                    var r = clothingLayerData.GetClothingColor(clothingColor);

                    if (r != null)
                    {
                        clothingLayerData = r;
                    }
                }
                
                var clothingImage = Instantiate(clothingImageButtonPrefab, clothingImagesParent);
                clothingImage.SetClothingImage(clothingLayerData, layer);
                // The key is the variant actually shown, which is what SetClothingLayerData looks
                // up to light the selected button.
                clothingImageDictionary[clothingLayerData] = clothingImage;
                clothingImageButtonDictionary[layer].Add(clothingImage);
            }

            // Selects the current style again if it still fits, otherwise the first ordered style;
            // both calls rebuild the color row and, for Body, refit the other layers.
            if (currentClothingDictionary.ContainsKey(layer) && !IncompatibleLayer(currentClothingDictionary[layer]))
            {
                SetClothingLayerData(currentClothingDictionary[layer], layer);
            }
            else
            {  
                SetClothingLayerData(CharacterClothingStyles.ClothingStyles[layer][CharacterClothingStyles.OrderedIDs[layer][0]], layer);
            }
            
            // The label follows the preview's race, and each guarded case comes before the plain
            // case for the same layer: Hat with Angel reads "Halo", while Hat with Human falls
            // through to "Hat".
            Race currentRace = (Race) _layers.race;

            switch (layer)
            {
                case ClothingLayer.Back when currentRace is Race.Angel or Race.Demon or Race.Elf:
                    currentLayerText.text = "Wings";
                    break;
                
                case ClothingLayer.Back:
                    currentLayerText.text = layer.ToString();
                    break;
                
                case ClothingLayer.Hat when currentRace == Race.Angel:
                    currentLayerText.text = "Halo";
                    break;
                    
                case ClothingLayer.Hat when currentRace == Race.Demon:
                    currentLayerText.text = "Horns";
                    break;

                case ClothingLayer.Hat:
                    currentLayerText.text = layer.ToString();
                    break;
                
                case ClothingLayer.Legs when currentRace == Race.Naga:
                    currentLayerText.text = "Tails";
                    break;
                
                case ClothingLayer.Face when currentRace == Race.Naga:
                    currentLayerText.text = "Hoods";
                    break;

                default:
                    currentLayerText.text = layer.ToString();
                    break;
            }
        }

        public void SetClothingImages(string layer)
        {
            // Parses the name without regard to case; an unknown name makes Enum.Parse throw
            // ArgumentException.
            SetClothingImages((ClothingLayer) Enum.Parse(typeof(ClothingLayer), layer, true));
        }

        public void SetClothingColors(ClothingLayerData clothingLayerData, ClothingLayer layer)
        {
            foreach (Transform child in clothingColorsParent)
            {
                Destroy(child.gameObject);
            }

            // Creates one button per color variant, sorted by ClothingColor enum value; a null or
            // empty list hides the Colors header and leaves the row empty.
            if (clothingLayerData.clothingColors != null && clothingLayerData.clothingColors.Count > 0)
            {
                colorsText.SetActive(true);
                foreach (ClothingColorData clothingColorData in clothingLayerData.clothingColors.OrderBy(data => data.clothingColor))
                {
                    ClothingColorButton clothingLayerImage = Instantiate(clothingColorButtonPrefab, clothingColorsParent);
                    clothingLayerImage.SetClothingColor(layer, clothingColorData.clothingColor);
                }
            }
            else
            {
                colorsText.SetActive(false);
            }
        }

        public void SetCharacterName()
        {
            CurrentCharacter.characterName = nameInputField.text != string.Empty ? nameInputField.text : "Bob";
        }

        public void CycleLayerForward(string layer)
        {
            // String entry points for cycling: the name is parsed without regard to case, and the
            // step is +1 forward or -1 backward.
            CycleLayer(1, (ClothingLayer) Enum.Parse(typeof(ClothingLayer), layer, true));
        }
        
        public void CycleLayerBackward(string layer)
        {
            CycleLayer(-1, (ClothingLayer) Enum.Parse(typeof(ClothingLayer), layer, true));
        }
        
        public void SetMale()
        {
            // Swaps the toggle sprites and writes the flag to both the data and the preview, then
            // runs SetRace again so the clothing is refitted and the race row rebuilt; SetFemale
            // mirrors this.
            maleImage.sprite = activeClothingLayerImageSprite;
            femaleImage.sprite = unactiveClothingLayerImageSprite;
            CurrentCharacter.male = true;
            _layers.male = true;
            SetRace((Race) CurrentCharacter.race);
        }
        
        public void SetFemale()
        {
            maleImage.sprite = unactiveClothingLayerImageSprite;
            femaleImage.sprite = activeClothingLayerImageSprite;
            CurrentCharacter.male = false;
            _layers.male = false;
            SetRace((Race) CurrentCharacter.race);
        }
        
        public void SetRace(string race)
        {
            SetRace((Race) Enum.Parse(typeof(Race), race, true));
        }

        public void SetRace(Race race)
        {
            // The race is written to both the data and the preview before refitting, because
            // IncompatibleLayer reads CurrentCharacter.race and the layer labels read
            // _layers.race.
            CurrentCharacter.race = (byte) race;
            _layers.race = (byte)race;
            // Body is checked first with cycleBody true, so it can be cycled to a body that fits;
            // the other layers are then refitted against that body.
            FindCompatibleClothing(ClothingLayer.Body, true);
            FindBestClothingFit();

            // Button 6 is shown for every race except Naga; buttons 7 to 9 follow the cases below,
            // and a race with no case leaves them as they were.
            layerButtons[6].gameObject.SetActive(true);

            switch (race)
            {
                case Race.Human:
                    layerButtons[7].gameObject.SetActive(false);
                    layerButtons[8].gameObject.SetActive(false);
                    layerButtons[9].gameObject.SetActive(false);
                    break;
                
                case Race.Elf:
                    layerButtons[7].gameObject.SetActive(true);
                    layerButtons[8].gameObject.SetActive(true);
                    layerButtons[9].gameObject.SetActive(false);
                    break;
                
                case Race.Amari:
                    layerButtons[7].gameObject.SetActive(false);
                    layerButtons[8].gameObject.SetActive(false);
                    layerButtons[9].gameObject.SetActive(true);
                    break;
                    
                case Race.Naga:
                    layerButtons[6].gameObject.SetActive(false);
                    layerButtons[7].gameObject.SetActive(false);
                    layerButtons[8].gameObject.SetActive(false);
                    layerButtons[9].gameObject.SetActive(true);
                    break;
                    
                case Race.Elemental:
                    layerButtons[7].gameObject.SetActive(false);
                    layerButtons[8].gameObject.SetActive(false);
                    layerButtons[9].gameObject.SetActive(false);
                    break;
                
                case Race.Angel:
                    layerButtons[7].gameObject.SetActive(true);
                    layerButtons[8].gameObject.SetActive(true);
                    layerButtons[9].gameObject.SetActive(false);
                    break;
                
                case Race.Demon:
                    layerButtons[7].gameObject.SetActive(true);
                    layerButtons[8].gameObject.SetActive(true);
                    layerButtons[9].gameObject.SetActive(true);
                    break;
                    
            }
            
            // SetRaceImages runs after this highlight, rebuilds the race row and lights the stored
            // race again on the new buttons.
            if (raceButtonDictionary.TryGetValue(race, out RaceButton raceButton))
            {
                raceButton.SetActive();
            }	

            raceDescriptionTMP.text = raceDescriptions[race];
            raceTitleTMP.text = race.ToString();
            raceDescription.SetActive(true);

            SetRaceImages();
        }

        public void SetClothingColor(ClothingLayer layer, ClothingColor color)
        {
            // Starts from the base table entry named by the layer's StyleData id, so that id must
            // exist in the layer's table.
            string id = CurrentCharacter.StyleData[(byte) layer];
            ClothingLayerData clothingLayerData = CharacterClothingStyles.ClothingStyles[layer][id];

            // A style without colors keeps its base entry; a missing variant leaves
            // clothingLayerData null, and nothing is applied.
            if (clothingLayerData.hasColors)
            {
                clothingLayerData = clothingLayerData.GetClothingColor(color);
                
                if (clothingLayerData != null)
                {
                    SetClothingLayerData(clothingLayerData, layer);
                }
            }

            // Needs the list that SetClothingImages built for this layer, or the indexer throws;
            // Unity's null check skips buttons destroyed by earlier rebuilds.
            foreach (var button in clothingImageButtonDictionary[layer])
            {
                if (!button)
                {
                    continue;
                }

                // Each shown button switches to its variant in the new color when one exists, and
                // that variant is mapped to the same button so it can be lit.
                var data = button.clothingLayerData.GetClothingColor(color);

                if (data)
                {
                    clothingImageDictionary[data] = button;
                    button.SetClothingImage(data, layer);
                }
            }
            
            if (clothingLayerData != null && clothingImageDictionary.TryGetValue(clothingLayerData, out ClothingImageButton clothingImageButton))
            {
                clothingImageButton.SetActive();
            }
            
            // Stored so that later rebuilds and resets of this layer keep the color.
            currentClothingColorDictionary[layer] = color;
        }

        private void EquipLayers(List<ClothingLayerData> layers)
        {
            // Each style is stored under the first layer in its ClotherLayerInfo and applied to
            // the preview directly, without touching the caches or the UI.
            foreach (ClothingLayerData clothingLayer in layers)
            {
                CurrentCharacter.StyleData[(byte) clothingLayer.ClotherLayerInfo[0].clothingLayer] = clothingLayer.name;
                _layers.SetClothingLayer(clothingLayer);
            }
        }
        
        public void CycleLayer(int amount, ClothingLayer layer, bool cycleBody = false)
        {
            // && binds before ||, so this returns for Body unless cycleBody is set, and for any
            // layer that has no style table.
            if (!cycleBody && layer == ClothingLayer.Body || !CharacterClothingStyles.ClothingStyles.ContainsKey(layer))
            {
                return;
            }
            
            var id = CurrentCharacter.StyleData[(byte) layer];
            int safeGuard =0;
            List<string> ids = CharacterClothingStyles.OrderedIDs[layer];
            
            // IndexOf gives -1 when the current id is not in the list, so a forward step then
            // starts from -1 + 1 = 0.
            int i = ids.IndexOf(id);
            ClothingLayerData newData;
            bool incompatible;

            // Steps at least once, moving i by amount through Utilities.Mod with ids.Count, until
            // IncompatibleLayer accepts the style; after 5000 steps it stops and applies the style
            // it last reached.
            do
            {
                i = Utilities.Mod(i + amount, ids.Count);
                newData = CharacterClothingStyles.ClothingStyles[layer][ids[i]];

                safeGuard++;
                if (safeGuard >= 5000)
                {
                    break;
                }

                incompatible = IncompatibleLayer(newData);
            } while (incompatible);

            // Applied with getCompatibleClothesForBody false, so the color row is not rebuilt and
            // cycling Body does not start another refit.
            SetClothingLayerData(newData, layer, false);
        }

        private bool IncompatibleLayer(ClothingLayerData clothingLayerData)
        {
            Race race = (Race) CurrentCharacter.race;

            // A body flagged canUseHumanHair has Hair styles judged as if the character were
            // Human; for example, an Elf with such a body can wear a Hair style whose
            // availableRaces lists only Human.
            if (currentClothingDictionary.TryGetValue(ClothingLayer.Body, out ClothingLayerData body) && body.canUseHumanHair && clothingLayerData.ClotherLayerInfo[0].clothingLayer == ClothingLayer.Hair)
            {
                race = Race.Human;
            }
            
            if (!clothingLayerData.availableRaces.Contains(race))
            {
                return true;
            }

            // A style tied to bodies fits only when some non-null compatibleBodies entry has a
            // name equal to the Body id in StyleData.
            if (clothingLayerData.requiresCompatibleBody)
            {
                return !clothingLayerData.compatibleBodies.Any(x => x != null && x.name.Equals(CurrentCharacter.StyleData[(byte)ClothingLayer.Body]));
            }
            
            return false;
        }

        public void AddNewCharacter()
        {
            // Iterates over a copy because SetClothingLayerData writes currentClothingDictionary
            // inside the loop, and changing the live dictionary would break its enumeration.
            foreach (var clothingLayerData in currentClothingDictionary.Values.ToList())
            {
                if (clothingLayerData.armorData != null)
                {
                    // An armor-backed style becomes one generated armor item in the vanity slot
                    // for its armor type, and its layer is reset to the defaultLayers entry
                    // without refreshing the UI.
                    int index = PlayerInventory.GetVanityIndexByArmorType(clothingLayerData.armorData.armorType);
                    
                    CurrentCharacter.Items[(short) index] = new InventoryItemData()
                    {
                        Amount = 1, 
                        Item = clothingLayerData.armorData.GenerateArmorItem() 
                    };
                    
                    Debug.Log("Index" + index);
                    
                    ClothingLayer layer = clothingLayerData.ClotherLayerInfo[0].clothingLayer;
                    
                    SetClothingLayerData(defaultLayers[layer], layer, false);
                }
            }

            // The character is saved only after every armor-backed style has been moved into
            // Items.
            GameSave.Instance.AddNewCharacter(CurrentCharacter);
        }

        public void RandomClothing()
        {
            // Eight layers are rolled in this order. Body is rolled after Hair, and setting Body
            // refits the other layers, so a Hair roll that no longer fits is reset;
            // SetCharacterStyles then applies every slot to the preview again.
            RandomClothingLayer(ClothingLayer.Hair);
            RandomClothingLayer(ClothingLayer.Body);
            RandomClothingLayer(ClothingLayer.Eyes);
            RandomClothingLayer(ClothingLayer.Chest);
            RandomClothingLayer(ClothingLayer.FrontGloves);
            RandomClothingLayer(ClothingLayer.Pants);
            RandomClothingLayer(ClothingLayer.Back);
            RandomClothingLayer(ClothingLayer.Hat);

            CharacterClothingStyles.Instance.SetCharacterStyles(_layers, CurrentCharacter);
        }

        public void RandomClothingLayer(ClothingLayer layer)
        {
            if (!CharacterClothingStyles.ClothingStyles.ContainsKey(layer))
            {
                return;
            }
            
            var ids = CharacterClothingStyles.OrderedIDs[layer];
            int id;
            ClothingLayerData newData;

            // Rolls indices 0 to Count - 1 until the style lists the character's race and, if it
            // requires a compatible body, matches the current Body id; this test ignores
            // canUseHumanHair and availableAtCharacterSelect.
            do
            {
                id = UnityEngine.Random.Range(0, CharacterClothingStyles.OrderedIDs[layer].Count);
                newData = CharacterClothingStyles.ClothingStyles[layer][ids[id]];
            } while (!newData.availableRaces.Contains((Race) CurrentCharacter.race) || (newData.requiresCompatibleBody && !newData.compatibleBodies.Any(x => x.name.Equals(CurrentCharacter.StyleData[(byte)ClothingLayer.Body]))));

            // Applied with the default refresh, so rolling Body refits the other layers.
            SetClothingLayerData(newData, layer);
        }

        public void SetClothingLayerData(ClothingLayerData clothingLayerData, ClothingLayer layer, bool getCompatibleClothesForBody = true)
        {
            // A style that covers several layers writes its name into every slot it covers.
            foreach (ClothingLayerInfo clothingLayerInfo in clothingLayerData.ClotherLayerInfo)
            {
                CurrentCharacter.StyleData[(byte)clothingLayerInfo.clothingLayer] = clothingLayerData.name;
            }

            // The preview gets the table entry found under the written name, which must exist in
            // this layer's table; a null entry clears the layer.
            if (CharacterClothingStyles.ClothingStyles[layer][CurrentCharacter.StyleData[(byte)layer]] == null)
            {
                _layers.SetClothingLayer(layer, null, null, null);
            }
            else
            {
                _layers.SetClothingLayer(CharacterClothingStyles.ClothingStyles[layer][CurrentCharacter.StyleData[(byte)layer]]);
            }
            
            // The cache keeps the data passed in, which can be a colored variant.
            currentClothingDictionary[layer] = clothingLayerData;
            
            if (clothingImageDictionary.TryGetValue(clothingLayerData, out ClothingImageButton clothingImageButton))
            {
                clothingImageButton.SetActive();
            }

            // Only when the flag is true is the color row rebuilt and, for a Body change, every
            // other layer refitted; callers inside a refit pass false, which keeps
            // FindBestClothingFit from recursing.
            if (getCompatibleClothesForBody)
            {
                SetClothingColors(currentClothingDictionary[layer], layer);
            }

            if (getCompatibleClothesForBody && layer == ClothingLayer.Body)
            {
                FindBestClothingFit();
            }
        }

        public void SetActiveClothingImage(ClothingLayer layer, Image image)
        {
            // Dims the image lit before for this layer if it still exists; a destroyed Image fails
            // Unity's bool check.
            if (currentClothingImageButtons.ContainsKey(layer) && currentClothingImageButtons[layer] != null && currentClothingImageButtons[layer])
            {
                currentClothingImageButtons[layer].sprite = unactiveClothingLayerImageSprite;
            }

            // A null image is stored but not lit.
            currentClothingImageButtons[layer] = image;

            if (currentClothingImageButtons[layer])
            {
                currentClothingImageButtons[layer].sprite = activeClothingLayerImageSprite;
            }
        }
        
        public void SetActiveRaceImage(Image image)
        {
            // Only one race image is lit at a time; the new image must not be null.
            if (currentRaceImageButton != null)
            {
                currentRaceImageButton.sprite = unactiveClothingLayerImageSprite;
            }

            currentRaceImageButton = image;
            currentRaceImageButton.sprite = activeClothingLayerImageSprite;
        }

        private void FindBestClothingFit()
        {
            // Every layer except Body is checked, so Body has to be settled first, as SetRace and
            // SetClothingLayerData do.
            foreach (ClothingLayer layer in Enum.GetValues(typeof(ClothingLayer)))
            {
                if (layer != ClothingLayer.Body)
                {
                    FindCompatibleClothing(layer);
                }
            }
        }

        private void FindCompatibleClothing(ClothingLayer layer, bool cycleBody = false)
        {
            // The stored id must exist in the layer's table, or the lookup throws.
            var id = CurrentCharacter.StyleData[(byte) layer];
            var data = CharacterClothingStyles.ClothingStyles[layer][id];
            
            // A style that does not fit is replaced by the layer's first ordered style, in the
            // remembered color if that variant exists, and applied without refresh.
            if (IncompatibleLayer(data))
            {
                CurrentCharacter.styleData[(byte) layer] = CharacterClothingStyles.OrderedIDs[layer][0];
                data = CharacterClothingStyles.ClothingStyles[layer][CharacterClothingStyles.OrderedIDs[layer][0]];
                
                if (currentClothingDictionary.TryGetValue(layer, out var currentClothingLayerData) && currentClothingColorDictionary.TryGetValue(layer, out var clothingColor))
                {
                    var r = data.GetClothingColor(clothingColor);

                    if (r != null)
                    {
                        data = r;
                    }
                }
                
                SetClothingLayerData(data, layer, false);
            }
            
            // If even the first style does not fit, CycleLayer steps forward from it until one
            // does; for example, a Hat excluded for Naga is reset to the first Hat and cycled
            // further if that one is excluded too. cycleBody lets SetRace cycle Body, which
            // CycleLayer otherwise refuses.
            if (IncompatibleLayer(data))
            {
                CycleLayer(1, layer, cycleBody);
            }
        }
    }
}
