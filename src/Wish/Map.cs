/*
 * Draws a minimap marker for each listed NPC, for quests that can be picked up or handed in, and
 * for the player, turning each world position into map-local coordinates according to its scene.
 * Each frame Update clears the per-position counts and then places NPC images, quest markers and
 * the player image in that order, so markers that land on the same spot stack upward in that
 * order. Positions that cannot be mapped come back as a far-off sentinel that SetImagePosition
 * ignores, and the image is disabled. ExpandMap and RetractMap move the map between two parents
 * and rewire the one toggle button to call the other.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using Sirenix.Utilities;

namespace Wish {
    public class Map : SerializedMonoBehaviour, IPlayerOwnerInitialized
    {

        /// <summary>
        /// Counts how many markers have been placed this pass at each truncated position.
        /// SetImagePosition reads it to offset later markers and then increments it, and each pass
        /// clears it first.
        /// </summary>
        private Dictionary<Vector2, int> currentLocationCounts = new Dictionary<Vector2, int>();

        /// <summary>
        /// NPC map images, keyed by the name passed to NPCManager.GetRealNPC. An NPC that cannot be
        /// found has its image disabled.
        /// </summary>
        [SerializeField] private Dictionary<string, Image> NPCImages;

        /// <summary>
        /// Pool of quest marker images, handed out in order on each pass. Those not used are
        /// deactivated at the end of UpdateNPCImagePositions. Each one needs a Popup component.
        /// </summary>
        [SerializeField] private List<Image> npcQuestMakers;

        [SerializeField] private Image playerImage;

        [SerializeField] private Sprite availableQuestSprite;
        [SerializeField] private Sprite completeQuestSprite;

        [SerializeField] private Image mapExtensionButtonImage;
        [SerializeField] private Sprite mapExpandButtonSprite;
        [SerializeField] private Sprite mapShrinkButtonSprite;

        /// <summary>
        /// Where the map sits under its original parent. Initialize captures it and RetractMap
        /// restores it.
        /// </summary>
        private Vector2 originalPosition;
        [SerializeField] private Transform mapImage;
        [SerializeField] private Transform expandedMapHolder;
        private Transform originalParent;

        [SerializeField] private UnityEngine.UI.Button expandButton;

        private void OnEnable()
        {
            // Closing the inventory always returns the map to its small form.
            UIHandler.OnInventoryClosed += RetractMap;
            // With no player yet, the map is not set up here. Initialize is public and belongs to
            // IPlayerOwnerInitialized, so it can run later.
            if(Player.Instance)
            {
                Initialize();
            }
        }

        private void OnDisable()
        {
            UIHandler.OnInventoryClosed -= RetractMap;
        }

        public void Initialize()
        {
            // The original position and parent must be captured before RetractMap runs, because
            // RetractMap restores them.
            originalPosition = mapImage.localPosition;
            originalParent = mapImage.parent;
            InitializeMap();
            RetractMap();
        }

        private void InitializeMap()
        {
            // The first placement snaps every marker straight to its spot instead of easing it
            // there.
            currentLocationCounts.Clear();
            UpdateNPCImagePositions(true);
            UpdatePlayerImagePosition(true);
        }

        private void Update()
        {
            currentLocationCounts.Clear();
            UpdateNPCImagePositions(false);
            UpdatePlayerImagePosition(false);
        }

        /// <summary>
        /// Places every NPC image, then hands out quest markers from npcQuestMakers in order. Each
        /// NPC gets at most one marker, and a quest ready to turn in wins over a quest on offer.
        /// After that, one marker goes to each quest in the player's log whose asset asks for its
        /// turn-in point on the map.
        /// </summary>
        private void UpdateNPCImagePositions(bool immediate)
        {
            foreach (KeyValuePair<string, Image> pair in NPCImages)
            {
                SetImagePosition(pair.Value, GetNPCPosition(pair.Key, pair.Value), immediate);
            }
            int questMakerIndex = 0;
            foreach(KeyValuePair<string, NPCAI> pair in NPCManager.Instance._npcs)
            {
                //We want to show where to turn in a quest
                if(!pair.Value.QuestToTurnIn.IsNullOrWhitespace())
                {
                    Image npcQuestImage = npcQuestMakers[questMakerIndex];
                    npcQuestImage.gameObject.SetActive(true);
                    npcQuestImage.sprite = completeQuestSprite;
                    npcQuestImage.SetNativeSize();
                    // If this NPC also has an image, the marker aims at the same point and stacks
                    // 8 units above it. If the NPC is not found, the marker stays active but its
                    // image is disabled.
                    SetImagePosition(npcQuestImage, GetNPCPosition(pair.Key, npcQuestImage), immediate);
                    
                    // Falls back to the raw scene name when the scene settings hold no entry for
                    // it.
                    string sceneName = pair.Value.Scene;
                    if(SceneSettingsManager.Instance.sceneNameDictionary.TryGetValue(pair.Value.Scene, out SceneSettings value))
                    {
                        sceneName = value.formalSceneName;
                    }

                    Popup imagePopup = npcQuestImage.GetComponent<Popup>();
                    imagePopup.text = "Complete Quest";
                    imagePopup.description = "Turn in " + QuestManager.Instance.GetQuest(pair.Value.QuestToTurnIn).questName + " to " + pair.Value.NPCName + " at " + sceneName;
                    
                    questMakerIndex ++;
                }
                //We want to show where to get a quest
                else if(!pair.Value.dialogueTree.CurrentQuest.IsNullOrWhitespace())
                {
                    Image npcQuestImage = npcQuestMakers[questMakerIndex];
                    npcQuestImage.gameObject.SetActive(true);
                    npcQuestImage.sprite = availableQuestSprite;
                    npcQuestImage.SetNativeSize();
                    SetImagePosition(npcQuestImage, GetNPCPosition(pair.Key, npcQuestImage), immediate);
                    string sceneName = pair.Value.Scene;
                    if(SceneSettingsManager.Instance.sceneNameDictionary.TryGetValue(pair.Value.Scene, out SceneSettings value))
                    {
                        sceneName = value.formalSceneName;
                    }

                    Popup imagePopup = npcQuestImage.GetComponent<Popup>();
                    imagePopup.text = "Available Quest";
                    imagePopup.description = QuestManager.Instance.GetQuest(pair.Value.dialogueTree.CurrentQuest).questName + " quest available from " + pair.Value.NPCName + " at " + sceneName;
                    questMakerIndex ++;
                }

            }
            if(Player.Instance)
            {
                //Then we want to show where to turn in a quest manually
                foreach(KeyValuePair<string, QuestBundle> QuestPair in Player.Instance.QuestList.questLog)
                {
                    QuestAsset asset = QuestPair.Value.quest.questAsset; 
                    // These markers use a fixed scene and point from the quest asset rather than a
                    // live NPC position, and their popup shows the raw scene name.
                    if(asset.showTurnInOnMap)
                    {
                        Image npcQuestImage = npcQuestMakers[questMakerIndex];
                        npcQuestImage.gameObject.SetActive(true);
                        npcQuestImage.sprite = availableQuestSprite;
                        npcQuestImage.SetNativeSize();
                        SetImagePosition(npcQuestImage, GetPosition(asset.turnInMap, asset.turnInLocation, npcQuestImage), immediate);
                        
                        string sceneName = asset.turnInMap;
                        Popup imagePopup = npcQuestImage.GetComponent<Popup>();
                        imagePopup.text = "Quest Turn In";
                        imagePopup.description = "Turn in " + asset.questName + " at " + sceneName;
                        questMakerIndex ++;
                    }
                }
            }
            

            // Markers not claimed this pass are hidden and keep their last position.
            for(int i = questMakerIndex; i < npcQuestMakers.Count; i++)
            {
                npcQuestMakers[i].gameObject.SetActive(false);
            }
        }

        private void UpdatePlayerImagePosition(bool immediate)
        {
            SetImagePosition(playerImage, GetPlayerPosition(playerImage), immediate);
        }

        [Button]
        public void ExpandMap()
        {
            // The map moves into the expanded holder and is centred there.
            mapImage.localPosition = Vector3.zero;
            mapImage.parent = expandedMapHolder;
            // The expanded scale is twice the retracted 1/1.5, about 1.33 against 0.67.
            mapImage.localScale = new Vector3(2f / 1.5f, 2f / 1.5f, 2f / 1.5f);
            // Clearing first leaves a single listener, so the same button now toggles back to
            // RetractMap.
            expandButton.onClick.RemoveAllListeners();
            expandButton.onClick.AddListener(RetractMap);
            mapExtensionButtonImage.sprite = mapShrinkButtonSprite;
        }
        
        [Button]
        public void RetractMap()
        {
            mapImage.localPosition = originalPosition;
            mapImage.parent = originalParent;
            mapImage.localScale = new Vector3(1f / 1.5f, 1f / 1.5f, 1f / 1.5f);
            expandButton.onClick.RemoveAllListeners();
            expandButton.onClick.AddListener(ExpandMap);
            mapExtensionButtonImage.sprite = mapExpandButtonSprite;
        }

        /// <summary>
        /// Skips sentinel positions. Otherwise it offsets the target 8 units up for each marker
        /// already placed at the same truncated point this pass, then snaps or eases the image
        /// there. Example: a third marker aimed at (12.7, 5.2) finds a count of 2 at (12, 5) and
        /// goes to (12.7, 21.2).
        /// </summary>
        private void SetImagePosition(Image image, Vector2 position, bool immediate)
        {
            // Any x below -1000 counts as unmappable. The image was already disabled, keeps its
            // old position, and is not counted.
            if(position.x < -1000)
            {
                return;
            }
            // The int cast truncates toward zero, so (12.7, -5.9) and (12.2, -5.1) share the key
            // (12, -5).
            Vector2 roundedPosition = new Vector2((int)position.x, (int)position.y);

            Vector3 markerPosition = position;
            if(currentLocationCounts.TryGetValue(roundedPosition, out int earlierMarkers))
            {
                markerPosition = position + new Vector2(0, 8 * earlierMarkers);
            }

            // Markers more than 30 units from their target jump there, and nearer ones ease in.
            if (immediate || (image.transform.localPosition - markerPosition).magnitude > 30)
            {
                image.transform.localPosition = markerPosition;
            }
            else
            {
                // Each frame covers Time.deltaTime * 5 of the remaining gap. At 60 frames per
                // second that is about 8 percent.
                image.transform.localPosition = Vector3.Lerp(image.transform.localPosition, markerPosition, Time.deltaTime * 5);
            }

            // The count is keyed on the position before the offset, so the next marker aimed at
            // this point stacks above this one.
            if(currentLocationCounts.ContainsKey(roundedPosition))
            {
                currentLocationCounts[roundedPosition] ++;
            }
            else
            {
                currentLocationCounts[roundedPosition] = 1;
            }
        }

        /// <summary>
        /// When NPCManager has no live NPC under that name, it hides the image and returns the
        /// sentinel. Otherwise it maps the NPC's scene and world position.
        /// </summary>
        private Vector2 GetNPCPosition(string npcName, Image npcImage)
        {
            NPCAI realNPC = NPCManager.Instance.GetRealNPC(npcName);
            if(!realNPC)
            {
                npcImage.enabled = false;
                return -Vector2.one * 10000f;
            }
            return GetPosition(realNPC.Scene, realNPC.transform.position, npcImage);
        }

        private Vector2 GetPlayerPosition(Image npcImage)
        {
            // While a scene is changing, the player image aims at its current local position.
            if(GameManager.SceneTransitioning)
            {
                return npcImage.transform.localPosition;
            }
            if(!Player.Instance)
            {
                npcImage.enabled = false;
                return -Vector2.one * 10000f;
            }
            // The active scene decides which mapping is used for the player.
            return GetPosition(ScenePortalManager.ActiveSceneName, (Vector2)Player.Instance.transform.position, npcImage);
        }

        /// <summary>
        /// Re-enables the image for every listed scene, so an image hidden earlier reappears once
        /// its scene maps. The first four scenes map world coordinates with a scale and offset per
        /// axis. Every other listed scene returns one fixed point whatever the position.
        /// </summary>
        private Vector2 GetPosition(string scene, Vector2 position, Image npcImage)
        {
            npcImage.enabled = true;
            switch (scene)
            {
                case "Town9":
                    // For example, world (0, 0) maps to (-566.46893, -246.08258), and each world
                    // unit to the right moves the marker about 1.49 map units.
                    return new Vector2(position.x * 1.4933333f - 566.46893f, position.y * 0.71884745f - 246.08258f);

                case "WheatField":
                    return new Vector2(position.x * 1.4784907f - 371.12833f, position.y * 0.60266393f - 160.62448f);
                case "Beach":
                    return new Vector2(position.x * 1.5685703f - 101.51312f, position.y * 0.56964123f - 127.78042f);

                case "2playerfarm":
                    return new Vector2(position.x * 1.3400196f - 530.8218f, position.y * 0.6319545f - 125.62701f);

                case "Quarry":
                    // From here on the position argument is ignored, so everyone in such a scene
                    // shares one point and SetImagePosition stacks them.
                    return new Vector2(129.7f, -47.4f);
                case "Beachsideroom":
                    return new Vector2(100, -84.7f);
                case "BigBridge":
                    return new Vector2(130.9f, 4.9f);

                    
                case "Kitty":
                    return new Vector2(-45f, -4.2f);
                case "Liam":
                    return new Vector2(-90.8f, 11.8f);
                case "Lucia":
                    return new Vector2(-58.1f, 14.3f);
                case "Catherine":
                    return new Vector2(73.9f, -27.7f);
                case "Lynn":
                    return new Vector2(94.9f, -28.4f);
                case "Wornhardt":
                    return new Vector2(28.9f, -45.8f);
                case "Claude":
                    return new Vector2(-42.8f, 39.6f);
                case "Jun":
                    return new Vector2(-88.2f, 29.6f);
                case "Nathaniel":
                    return new Vector2(-0.7f, 42.8f);
                
                case "Anne":
                    return new Vector2(97.3f, -0.6f);

                case "Blacksmith":
                    return new Vector2(123.4f, -35f);
                
                case "Fishingstore":
                    return new Vector2(61.3f, -79.8f);

                case "Townhall":
                    return new Vector2(65.66f, -13.36f);
                
                case "GeneralStore":
                    return new Vector2(36.24f, -27.4f);
                case "PetStore":
                    return new Vector2(57.16f, -27.79f);
                case "Salon":
                    return new Vector2(42.4f, -0.2f);
                case "Clothingstore":
                    return new Vector2(28.2f, -0.2f);
                case "HerbStore":
                    return new Vector2(59.4f, -0.2f);
                case "Recordstore":
                    return new Vector2(69.1f, -0.2f);
                
                case "Hospital":
                    return new Vector2(98.5f, -13.5f);
                case "Tavern":
                    return new Vector2(83.6f, 13.4f);
                case "Barracks":
                    return new Vector2(-0.7f, 42.8f);
                case "Library":
                    return new Vector2(0.9f, 16.3f);
                case "Bakery":
                    return new Vector2(-91.5f, 5.7f);

                default:
                    // Unknown scene names hide the image and return the sentinel that
                    // SetImagePosition skips.
                    npcImage.enabled = false;
                    return -Vector2.one * 10000f;
            }
        }
    }
}
