/*
 * Drives the watering can tool for the local player. Each LateUpdate picks the waterable tile or
 * quest crop nearest the mouse, within 1.5 units of the player, stores it in pos and currentCrop,
 * and moves the selection marker. Use1 then either refills the can at a water source, or spends
 * one unit of water and schedules Action, which waters the crop or tile after the swing delay.
 * Static events report watering, emptying and refilling.
 */
using System.Collections.Generic;
using UnityEngine;
using Wish;
using DG.Tweening;
using System;
using System.Linq;
using UnityEngine.Tilemaps;
using UnityEngine.Events;

namespace Wish
{
    public class WateringCan : Tool
    {
        public TileBase wateredTile;
        public int maxWater;
        [SerializeField]
        protected AudioClip wateringSound;
        [SerializeField]
        protected AudioClip emptySound;

        /// <summary>
        /// Set by water sources such as the well while hovered. It lets Use1 refill without
        /// checking for a water tile.
        /// </summary>
        public static bool OverWaterSource {get; set;}

        public static UnityAction<int> onWater;
        public static UnityAction onWateringCanEmpty;
        public static UnityAction onFillUpWateringCan;

        /// <summary>
        /// The quest crop chosen by the latest LateUpdate, or null when a plain tile or nothing is
        /// selected.
        /// </summary>
        private global::Wish.QuestCrop currentCrop;

        void Start()
        {
        }

        /// <summary>
        /// Limits the refill and empty sounds to at most one per second; both sounds share this
        /// flag.
        /// </summary>
        protected bool canPlayWateringCanEmptySound = true;

        public override void Use1()
        {
            Vector2 direction = GetOffset();

            if (Player.Instance.CurrentItem is WateringCanItem wateringCanItem)
            {
                wateringCanItem.UpdateItem();
                Vector2 mousePos = Utilities.MousePositionFloat();

                // Refilling wins over watering. The can refills if a water source is hovered, or
                // if the mouse is within 5 units of the player's graphics and over a water tile.
                if (OverWaterSource || (mousePos - player.ExactGraphicsPosition).magnitude < 5f && SingletonBehaviour<GameManager>.Instance.HasWater(new Vector2Int((int)mousePos.x, (int)mousePos.y)))
                {
                    wateringCanItem.WaterAmount = ItemDatabase.GetItemData<WateringCanData>(wateringCanItem).waterCapacity;
                    onFillUpWateringCan?.Invoke();
                    Player.Instance.CurrentItem.UpdateItem();

                    if (canPlayWateringCanEmptySound)
                    {
                        AudioManager.Instance.PlayOneShot(wateringSound, transform.position, 0.36f, 0.1f, 1f, 1f);
                        canPlayWateringCanEmptySound = false;
                        DOVirtual.DelayedCall(1f, () => { canPlayWateringCanEmptySound = true; }, false);
                    }
                    return;
                }

                // Watering needs water left and either a waterable tile at pos or a selected quest
                // crop.
                if (wateringCanItem.WaterAmount > 0 &&
                    (SingletonBehaviour<TileManager>.Instance.IsWaterable(pos) || currentCrop))
                {
                    // Water is only spent when Attack returns true.
                    bool valuableTileChecked = Attack(direction, false);

                    if (valuableTileChecked)
                    {
                        // Subtract Water
                        wateringCanItem.WaterAmount--;

                        if (wateringCanItem.WaterAmount <= 0)
                        {
                            onWateringCanEmpty?.Invoke();
                        }

                        Player.useEvent?.Invoke(direction, null);

                        // pos is copied now because LateUpdate keeps rewriting it before the
                        // delayed call fires. currentCrop, by contrast, is read only when Action
                        // runs.
                        Vector2Int mousePosition = pos;
                        DOVirtual.DelayedCall(ActionDelay / AttackSpeed(), () =>
                        {
                            AudioManager.Instance.PlayOneShot(wateringSound, transform.position, 0.36f, 0.1f, 1f, 1f);
                            Action(mousePosition);
                        }, true);
                        return;
                    }
                }

                // Reached when the can is empty or nothing was watered; the empty sound plays only
                // if the can is actually empty.
                if (wateringCanItem.WaterAmount <= 0 && canPlayWateringCanEmptySound)
                {
                    AudioManager.Instance.PlayOneShot(emptySound, transform.position, 0.6f, 0.1f, 1f, 1f);
                    canPlayWateringCanEmptySound = false;
                    DOVirtual.DelayedCall(1f, () => { canPlayWateringCanEmptySound = true; }, false);
                }
            }
        }

        protected override void Action(Vector2Int position)
        {
            // A selected quest crop takes priority over the tile.
            if (currentCrop)
            {
                currentCrop.Water();
            }
            else if (SingletonBehaviour<TileManager>.Instance.IsWaterable(position))
            {
                Player.Instance.CurrentItem.UpdateItem();
                // Experience and onWater fire only when TileManager reports that a tile was
                // watered, and onWater receives that tile's id.
                if (SingletonBehaviour<TileManager>.Instance.Water(position, ScenePortalManager.ActiveSceneIndex, out var tileID))
                {
                    Player.Instance.AddEXP(ProfessionType.Farming, 1);
                    onWater?.Invoke(tileID);
                }
            }
        }

        protected override void LateUpdate()
        {
            // Selection runs only for the owning player and not during scene transitions. The
            // animator lines at the end run for every player.
            if (player.IsOwner && !GameManager.SceneTransitioning)
            {
                base.LateUpdate();

                switch (player.facingDirection)
                {
                    case Direction.North:
                        // North and south stretch y by 1 / cos 45°, about 1.414, while east and
                        // west tilt -45° on x. The offsets are multiples of 1/72.
                        transform.localScale = new Vector3(1, 1 / Mathf.Cos(45 * Mathf.Deg2Rad), 1);
                        transform.eulerAngles = new Vector3(0, 0, 0);
                        transform.localPosition = new Vector3(0, 3f / 72f , 9f / 72f); // 45 degrees appearance
                        break;
                    case Direction.South:
                        transform.localScale = new Vector3(1, 1 / Mathf.Cos(45 * Mathf.Deg2Rad), 1);
                        transform.eulerAngles = new Vector3(0, 0, 0);
                        transform.localPosition = new Vector3(0, 3f / 72f, -9f / 72f);
                        break;
                    case Direction.East:
                        transform.localScale = new Vector3(1, 1, 1);
                        transform.eulerAngles = new Vector3(-45, 0, 0);
                        transform.localPosition = new Vector3(3f / 72f, 3f / 72f, -0.005f);
                        break;
                    case Direction.West:
                        transform.localScale = new Vector3(1, 1, 1);
                        transform.eulerAngles = new Vector3(-45, 0, 0);
                        transform.localPosition = new Vector3(0, 3f / 72f, -0.005f);
                        break;
                }

                // Mouse Position

                Vector2 mousePosFloat = Utilities.MousePositionFloat();
                // The mouse target is clamped to a 3 by 3 unit box centred on the player.
                mousePosFloat.x = Mathf.Clamp(mousePosFloat.x, player.ExactPosition.x - 1.5f, player.ExactPosition.x + 1.5f);
                mousePosFloat.y = Mathf.Clamp(mousePosFloat.y, player.ExactPosition.y - 1.5f, player.ExactPosition.y + 1.5f);

                List<Vector2Int> tilesToFight = new List<Vector2Int>();

                // Checks the 3 by 3 tiles around the clamped mouse, clamping each again. Near the
                // box edge several offsets collapse onto one tile, and the Contains check keeps it
                // only once.
                for (int x = -1; x <= 1; x++)
                {
                    for (int y = -1; y <= 1; y++) 
                    {
                        Vector2 currentPos = mousePosFloat + new Vector2(x, y);
                        currentPos.x = Mathf.Clamp(currentPos.x, player.ExactPosition.x - 1.5f, player.ExactPosition.x + 1.5f);
                        currentPos.y = Mathf.Clamp(currentPos.y, player.ExactPosition.y - 1.5f, player.ExactPosition.y + 1.5f);

                        // Casting truncates the float position to a tile index; quest crops are
                        // looked up at that tile times 6.
                        pos = new Vector2Int((int)currentPos.x, (int)currentPos.y);

                        // If the tile can be watered
                        if (SingletonBehaviour<TileManager>.Instance.IsWaterable(pos) ||
                            SingletonBehaviour<GameManager>.Instance.
                            TryGetObjectSubTile<QuestCrop>(new Vector3Int(pos.x, pos.y, 0) * 6, out _))
                        {
                            if (!tilesToFight.Contains(pos))
                            {
                                tilesToFight.Add(pos);
                            }
                        }
                    }
                }

                if (tilesToFight.Count > 0)
                {
                    // Candidates are sorted by distance from the mouse to each tile's centre. With
                    // the mouse at (10.2, 5.9), tile (10, 5) at 0.50 beats tile (10, 6) at about
                    // 0.67.
                    tilesToFight = tilesToFight.OrderBy(x => Vector2.Distance(mousePosFloat, x + new Vector2(0.5f, 0.5f))).ToList();

                    pos = tilesToFight[0];

                    // Handling Quest Crops
                    if (SingletonBehaviour<GameManager>.Instance.TryGetObjectSubTile(new Vector3Int(pos.x, pos.y, 0) * 6, out QuestCrop questCrop))
                    {
                        // A quest crop on the nearest tile gets a decoration selection; otherwise
                        // the tile itself is selected.
                        currentCrop = questCrop;
                        SetSelectionOnDecoration(questCrop);
                    }
                    else
                    {
                        currentCrop = null;
                        SetSelectionOnTile(pos);
                    }
                }
                else
                {
                    // If no tile is selected
                    currentCrop = null;
                    // With no candidate, the selection is hidden and pos keeps the last tile
                    // probed in the loop.
                    _selection.SetActive(false);
                }
            }

            _animator.SetInteger("Direction", (int)player.facingDirection);
            _animator.SetBool("Swinging", Attacking);
            _animator.SetFloat("AttackSpeed", AttackSpeed());
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            // The selection object is destroyed only when the application is not quitting and no
            // scene change is under way.
            if (!GameManager.ApplicationQuitting && !GameManager.SceneTransitioning)
            {
                Destroy(_selection);
            }
        }
        
    }
}
