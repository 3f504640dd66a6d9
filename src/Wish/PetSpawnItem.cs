/*
 * Held item that previews where a pet will go and then places it. On each LateUpdate, for the
 * owning player, it snaps the mouse position to a grid of sixths of a unit and clamps it within
 * range of the player. It then moves a translucent preview sprite there and tints it red when
 * GameManager reports invalid placement or the scene is neither a farm nor a house. Use1 places
 * the pet: CreateNewPet fills in position data on the held pet item, SpawnPet instantiates and
 * registers the pet, and the item is taken from the inventory and its data added to the world
 * save.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    /// <summary>
    /// The high execution order makes this component's callbacks run after those of components with
    /// a lower order in each frame.
    /// </summary>
    [DefaultExecutionOrder(10000)]
    public class PetSpawnItem : UseItem
    {

        public Decoration Decoration => _decoration;

        [SerializeField]
        public float range = 4;

        [SerializeField]
        public Decoration _decoration;
        [SerializeField]
        public Sprite _previewSprite;
        private SpriteRenderer _decorationPreview;
        /// <summary>
        /// Mouse position in sixths of a unit, written by LateUpdate and read by CreateNewPet, so
        /// placement uses the last previewed spot.
        /// </summary>
        private Vector2Int roundedMousePos;
        bool canBePlaced;
        float placeTimer;
        [SerializeField]
        public Pet petToSpawn;
        [SerializeField]
        PetData itemData;

        protected virtual void Start()
        {
            MakeDecorationPreview();
        }
        protected virtual void LateUpdate()
        {
            if (!this.player.IsOwner || !GameManager.Instance) { return; }
            if (!_decorationPreview)
            {
                MakeDecorationPreview();
            }

            Vector2 mousePos = Utilities.MousePositionFloat() * 6;
            // Clamping is done in sixths. With range 4 and the player at x 10, scaled x is held to
            // 36..84, which is world 6..14.
            mousePos.x = Mathf.Clamp(mousePos.x, (player.ExactPosition.x - range) * 6, (player.ExactPosition.x + range) * 6);
            mousePos.y = Mathf.Clamp(mousePos.y, (player.ExactPosition.y - range) * 6, (player.ExactPosition.y + range) * 6);

            // The int cast truncates toward zero, so negative positions move up rather than down.
            roundedMousePos = new Vector2Int((int)mousePos.x, (int)mousePos.y);
            // Y is scaled by Constants.SQRT_TWO as in CreateNewPet, then lowered by 6 units; z is
            // fixed at -6.
            _decorationPreview.transform.position = new Vector3(roundedMousePos.x / 6f, roundedMousePos.y / 6f * Constants.SQRT_TWO - 6f, 24 * -0.25f);
            // The cell passed to the placement check sits 5 sixths left of the preview position.
            Vector3Int dmp = new Vector3Int(roundedMousePos.x - 5, roundedMousePos.y, 0);
            // Reset first so canBePlaced ends up true only if InvalidDecorationPlacement sets it
            // through the ref.
            canBePlaced = false;

            GameManager.Instance.InvalidDecorationPlacement(ref dmp, _decoration, false, false, ref canBePlaced);
            if (InvalidPlaceable()) canBePlaced = false;

            _decorationPreview.color = canBePlaced == false ? new Color(1, 0.33f, 0.33f, 0.6f) : new Color(1, 1, 1, 0.6f);
            // placeTimer counts down each frame, and Use1 ignores clicks while it is above zero.
            placeTimer -= Time.deltaTime;
        }
        /// <summary>
        /// True when the current scene is neither a farm nor a house. This includes the case where
        /// there are no scene settings, since both null-conditional comparisons are then false.
        /// </summary>
        private bool InvalidPlaceable()
        {
            // Check if current scene is a farm or a house
            if (SceneSettingsManager.Instance.GetCurrentSceneSettings?.mapType == MapType.Farm ||
                SceneSettingsManager.Instance.GetCurrentSceneSettings?.mapType == MapType.House)
                return false;
            return true;
        }
        protected virtual void OnDisable()
        {
            if (_decorationPreview)
            {
                Destroy(_decorationPreview);
            }
            // Only the owner releases the "placeable" pause object held on the local player.
            if (!player.IsOwner) return;
            global::Wish.Player.Instance.RemovePauseObject("placeable");
        }
        public override void Use1()
        {
            if (placeTimer > 0) { return; }
            if (InvalidPlaceable()) { return; }
            // canBePlaced comes from the most recent LateUpdate.
            if (!canBePlaced) { return; }

            PlaceDecoration();
        }
        private void PlaceDecoration()
        {
            // The current item is cast to PetItem, which throws if the held item is of another
            // type.
            CreateNewPet((PetItem)global::Wish.Player.Instance.CurrentItem, true);
        }
        private void MakeDecorationPreview()
        {
            if (_decorationPreview)
            {
                Destroy(_decorationPreview);
            }

            // The preview is flipped, tilted -45 degrees on x and parented to this item.
            _decorationPreview = new GameObject("Decoration Preview").AddComponent<SpriteRenderer>();
            _decorationPreview.sprite = _previewSprite;
            _decorationPreview.flipX = true;
            _decorationPreview.transform.localScale = new Vector3(1, 1, 1);
            _decorationPreview.transform.eulerAngles = new Vector3(-45, 0, 0);
            _decorationPreview.transform.SetParent(transform);
        }
        public override void UseDown1()
        {
            if (SceneSettingsManager.Instance.GetCurrentSceneSettings?.mapType == MapType.Farm ||
SceneSettingsManager.Instance.GetCurrentSceneSettings?.mapType == MapType.House)
            {

            }
        }

        public void CreateNewPet(PetItem animalItem, bool fromLocal = true)
        {
            // Uses the last previewed cell without the 6-unit drop given to the preview. For
            // example, rounded (60, 30) gives (10, 5 * SQRT_TWO).
            Vector2 petPosition = new Vector3(roundedMousePos.x / 6f, roundedMousePos.y / 6f * Constants.SQRT_TWO);

            // A pet item that already carries data keeps its id and uniqueID; only its position
            // and scene are overwritten below.
            if (animalItem.petData == null)
            {
                // A new pet gets the id of this item's PetData and a random uniqueID from 0 up to,
                // but not including, int.MaxValue.
                PetPositionData petData = new PetPositionData()
                {
                    x = petPosition.x,
                    y = petPosition.y,
                    id = (ushort)itemData.id,
                    scene = ScenePortalManager.ActiveSceneIndex,
                    uniqueID = UnityEngine.Random.Range(0, int.MaxValue)
                };
                Debug.Log("New pet with unique id " + petData.uniqueID);
                animalItem.petData = petData;
            }

            animalItem.petData.x = petPosition.x;
            animalItem.petData.y = petPosition.y;
            animalItem.petData.scene = ScenePortalManager.ActiveSceneIndex;

            // The same data object goes to the spawned pet's item and into the world save list.
            // One item of the held stack is removed.
            SpawnPet(animalItem.petData, true, fromLocal);
            global::Wish.Player.Instance.Inventory.RemoveItemAt(global::Wish.Player.Instance.ItemIndex, 1);

            GameSave.Instance.CurrentWorld.pets.Add(animalItem.petData);
        }
        /// <summary>
        /// Raised only for pets created locally, with their position data.
        /// </summary>
        public static UnityAction<PetPositionData> onCreatePet;

        public Pet SpawnPet(PetPositionData petPositionData, bool animation = true, bool fromLocal = true)
        {
            if (petPositionData == null) { return null; }
            Vector3 worldPosition = new Vector3(petPositionData.x, petPositionData.y);

            // The pet is registered with NPCManager before its item is attached.
            Pet pet = UnityEngine.Object.Instantiate(petToSpawn, worldPosition, Quaternion.identity);
            NPCManager.Instance.RegisterPet(petPositionData, pet);
            if (animation)
            {
                // The pet grows from half size with an overshoot over 0.4 seconds.
                pet.transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 0.4f).From().SetEase(Ease.OutBack);
                ParticleManager.Instance.InstantiateParticle(Prefabs.Instance.spawnParticles, worldPosition);
            }

            // A fresh pet item is generated from this item's PetData and given the same position
            // data object.
            PetItem animalItem = (PetItem)ItemDatabase.GetItemData<PetData>(itemData.id).GenerateItem();
            animalItem.petData = petPositionData;

            pet.SetPetItem(animalItem);
            // Spawned pets stay in place rather than following the player.
            pet.followPlayer = false;

            if (fromLocal)
                onCreatePet?.Invoke(animalItem.petData);
            return pet;
        }
    }
}
