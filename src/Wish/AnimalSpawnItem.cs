/*
 * Lets the owning player place an animal from the held item. Each frame LateUpdate moves a tinted
 * preview sprite to the mouse, clamped around the player, and decides whether placement is
 * allowed; Use1 acts on that result. CreateNewAnimal builds or reuses the item's
 * AnimalPositionData, spawns it through SpawnAnimal, removes one item from the held slot and
 * records the data in the current world save. LateUpdate must run before Use1, since placement
 * reads the rounded position and canBePlaced it stores.
 */
using System;
using DG.Tweening;
using ZeroFormatter;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    /// <summary>
    /// A high execution order makes this component's callbacks run after components with a lower
    /// order in the same phase.
    /// </summary>
    [DefaultExecutionOrder(10000)]
    public class AnimalSpawnItem : UseItem
    {
        [SerializeField]
        public Decoration _decoration = null;
        public Decoration Decoration { get { return _decoration; } }
        [SerializeField]
        public Sprite _previewSprite = null;
        /// <summary>
        /// Half-width, in world units, of the square around the player that the preview is clamped
        /// to.
        /// </summary>
        [SerializeField] 
        public float range = 4;
        
        private SpriteRenderer _decorationPreview = null;
        /// <summary>
        /// Mouse position in sixths of a world unit, truncated to whole steps; shared by LateUpdate
        /// and CreateNewAnimal.
        /// </summary>
        private Vector2Int roundedMousePos;
        private bool canBePlaced = false;
        /// <summary>
        /// Use1 ignores presses while this is above zero; LateUpdate counts it down by frame time.
        /// </summary>
        private float placeTimer = 0;
        
        [SerializeField] 
        public Animal animalToSpawnAi;
        [SerializeField] 
        private AnimalData itemData;

        public static UnityAction<AnimalPositionData> onCreateAnimal;

        protected virtual void Start()
        {
            MakeDecorationPreview();
        }

        protected virtual void LateUpdate()
        {
            // Only the owning player's copy drives the preview, and nothing runs until a
            // GameManager exists.
            if (!player.IsOwner || !SingletonBehaviour<GameManager>.Instance) return;
            if(!_decorationPreview)
                MakeDecorationPreview();
            
            // Working in sixths snaps the preview to a 1/6 grid. Example: a player at x 10 with
            // range 4 clamps to 36..84, so a mouse at x 20 gives 120, clamped to 84, and the
            // preview sits at x 14.
            Vector2 mouseFloatPos = Utilities.MousePositionFloat() * 6;
            mouseFloatPos.x = Mathf.Clamp(mouseFloatPos.x, (player.ExactPosition.x - range) * 6, (player.ExactPosition.x + range) * 6);
            mouseFloatPos.y = Mathf.Clamp(mouseFloatPos.y, (player.ExactPosition.y - range) * 6, (player.ExactPosition.y + range) * 6);
            
            // The int cast truncates toward zero, so negative coordinates snap up rather than
            // down.
            roundedMousePos = new Vector2Int((int) mouseFloatPos.x, (int) mouseFloatPos.y);

            // The preview's y is stretched by SQRT_TWO and shifted down 6; CreateNewAnimal uses
            // the same stretch without the shift.
            _decorationPreview.transform.position = new Vector3(roundedMousePos.x / 6f, roundedMousePos.y / 6f * Constants.SQRT_TWO - 6, -6);
            Vector3Int position = new Vector3Int(roundedMousePos.x - 5, roundedMousePos.y, 0);

            // Reset first so placement stays rejected unless the GameManager call sets the flag
            // through its ref parameter.
            canBePlaced = false;
            SingletonBehaviour<GameManager>.Instance.InvalidDecorationPlacement(ref position, _decoration, false, false, ref canBePlaced);

            if (InvalidPlaceable()) canBePlaced = false;
            
            _decorationPreview.color = !canBePlaced ? new Color(1f, 0.33f, 0.33f, 0.6f) : new Color(1f, 1f, 1f, 0.6f);

            placeTimer -= Time.deltaTime;
        }
        
        /// <summary>
        /// Returns false, meaning allowed, when the farm has capacity for this animal or the scene
        /// is a farm map; otherwise true. Capacity is recomputed first.
        /// </summary>
        private bool InvalidPlaceable()
        {
            SingletonBehaviour<FarmAnimalHandler>.Instance.SetupAnimalCapacity();
            if (SingletonBehaviour<FarmAnimalHandler>.Instance.CanPlaceNewFarmAnimal(animalToSpawnAi.animalCapacity))
            {
                return false;
            }

            if (SceneSettingsManager.Instance.GetCurrentSceneSettings?.mapType == MapType.Farm)
            {
                return false;
            }
            
            return true;
        }

        protected virtual void OnDisable()
        {
            if (_decorationPreview)
                Destroy(_decorationPreview);
            if (!player.IsOwner) return;
            Player.Instance.RemovePauseObject("placeable");
        }

        /// <summary>
        /// Checks capacity again rather than trusting canBePlaced alone, which dates from the last
        /// LateUpdate.
        /// </summary>
        public override void Use1()
        {
            if(placeTimer > 0)
                return;
            
            if (InvalidPlaceable()) return;
            
            if (canBePlaced)
                PlaceDecoration();
        }

        private void PlaceDecoration()
        {
            // The cast throws if the current item is not an AnimalItem.
            CreateNewAnimal((AnimalItem)Player.Instance.CurrentItem);
        }

        private void MakeDecorationPreview()
        {
            if (_decorationPreview) Destroy(_decorationPreview);
            _decorationPreview = new GameObject("Decoration Preview").AddComponent<SpriteRenderer>();
            _decorationPreview.sprite = _previewSprite;
            _decorationPreview.transform.localScale = new Vector3(1, 1, 1);
            _decorationPreview.transform.eulerAngles = new Vector3(-45, 0, 0);
            _decorationPreview.transform.SetParent(transform);
        }
        
        private void CreateNewAnimal(AnimalItem animalItem, bool fromLocal = true)
        {
            Vector2 position = new Vector3(roundedMousePos.x / 6f, roundedMousePos.y / 6f * Constants.SQRT_TWO);
            // New data is made only on the first placement; later placements keep the id and stats
            // and update only scene and position.
            if (animalItem.animalData == null)
            {
                // Random.Range with ints excludes the upper bound, so the id lies in
                // 0..Int32.MaxValue-1.
                AnimalPositionData animalPositionData = new AnimalPositionData()
                {
                    x = position.x, y=position.y, id = (ushort) itemData.id, scene = ScenePortalManager.ActiveSceneIndex, uniqueID = UnityEngine.Random.Range(0, Int32.MaxValue),
                    hunger = 5, relationship = 4
                };
                
                Debug.Log("New pet animal unique id " + animalPositionData.uniqueID);
                animalItem.animalData = animalPositionData;
                animalItem.animalData.hunger = 5;
            }
            animalItem.animalData.scene = ScenePortalManager.ActiveSceneIndex;
            animalItem.animalData.x = position.x;
            animalItem.animalData.y = position.y;
            
            SpawnAnimal(animalItem.animalData);
            Player.Instance.Inventory.RemoveItemAt(Player.Instance.ItemIndex, 1);
            // The same data object is held by the item, the spawned animal and the world's animal
            // list.
            SingletonBehaviour<GameSave>.Instance.CurrentWorld.animals.Add(animalItem.animalData);

            if (fromLocal)
            {
                onCreateAnimal?.Invoke(animalItem.animalData);
            }
        }

        /// <summary>
        /// Returns null for null data; otherwise the spawned animal, registered with NPCManager and
        /// given a fresh item that points at the same data.
        /// </summary>
        public Animal SpawnAnimal(AnimalPositionData animalPositionData)
        {
            if (animalPositionData == null)
            {
                return null;
            }

            Vector2 position = new Vector3(animalPositionData.x, animalPositionData.y);
            
            Animal headAnimal = Instantiate(animalToSpawnAi, position, Quaternion.identity);
            
            SingletonBehaviour<NPCManager>.Instance.RegisterAnimal(animalPositionData, headAnimal);

            // From() starts the tween at half scale and grows it to the prefab scale, with OutBack
            // overshooting over 0.4 s.
            headAnimal.transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 0.4f).From().SetEase(Ease.OutBack);
            
            ParticleManager.Instance.InstantiateParticle(Prefabs.Instance.spawnParticles, position);
            
            AnimalItem animalItem = (AnimalItem) ItemDatabase.GetItemData<AnimalData>(itemData.id).GenerateItem();
            animalItem.animalData = animalPositionData;
            headAnimal.SetAnimalItem(animalItem);
            return headAnimal;
        }
    }
}
