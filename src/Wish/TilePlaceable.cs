/*
 * Lets the local player place a ground tile item on farm maps. LateUpdate clamps the mouse to a
 * square of range around the player, tests the 3x3 cells around it for farmable tiles, stores the
 * nearest in pos and moves a detached selection sprite onto it. Use1 places tileInfo at pos when a
 * decoration fits there and the tile differs; it first drops any previous tile as a pickup, then
 * removes one item and starts a short hold animation. The execution order of 10000 runs it after
 * default-order scripts.
 */
using System.Linq;
using DG.Tweening;
using Sirenix.Serialization;
using UnityEngine;

namespace Wish
{
    [DefaultExecutionOrder(10000)]
    public class TilePlaceable : UseItem, IAnimationItem
    {
        [field: SerializeField, HideInInspector] public SwingAnimation Hold { get; set; }

        [SerializeField, HeaderAttribute("Crop Settings")]
        private GameObject _selection;

        [SerializeField] private ItemData _tileItem;

        [SerializeField] private TileInfo tileInfo;

        protected float range = 2.5f;
        protected Vector2Int pos;

        private Tween _holdAnimationTween;


        /// <summary>
        /// The selection is unparented so the item's transform does not move it, and its y scale of
        /// root two matches the y scaling used for tile positions.
        /// </summary>
        protected virtual void Awake()
        {
            _selection.transform.SetParent(null);
            _selection.transform.localScale = new Vector3(1f,
                Constants.SQRT_TWO, 1f);
            _selection.transform.rotation = Quaternion.identity;
            _selection.SetActive(false);
        }


        protected virtual void LateUpdate()
        {
            // Only the owner updates the selection, and nothing happens during scene transitions.
            if (GameManager.SceneTransitioning || !player.IsOwner)
            {
                return;
            }

            if (SceneSettingsManager.Instance.GetCurrentSceneSettings == null || SceneSettingsManager.Instance.GetCurrentSceneSettings.mapType != MapType.Farm)
            {
                _selection.SetActive(false);
                return;
            }
            
            Vector2 mousePosFloat = Utilities.MousePositionFloat();

            // Keeps the cursor within 2.5 units of the player on each axis; e.g. a player at x 10
            // with the mouse at x 15 gives x 12.5.
            mousePosFloat.x =
                Mathf.Clamp(mousePosFloat.x, player.ExactPosition.x - range, player.ExactPosition.x + range);
            mousePosFloat.y =
                Mathf.Clamp(mousePosFloat.y, player.ExactPosition.y - range, player.ExactPosition.y + range);

            var surroundPositions = new System.Collections.Generic.List<Vector2Int>();
            // Each of the nine offsets is clamped again and truncated to an integer cell, so
            // several offsets can land on the same cell, hence the duplicate check. If none is
            // farmable, pos is left at the last scanned cell.
            for (var xOffset = -1; xOffset <= 1; xOffset++)
            {
                for (var yOffset = -1; yOffset <= 1; yOffset++)
                {
                    Vector2 newPos = mousePosFloat + new Vector2(xOffset, yOffset);
                    newPos.x = Mathf.Clamp(newPos.x, player.ExactPosition.x - range, player.ExactPosition.x + range);
                    newPos.y = Mathf.Clamp(newPos.y, player.ExactPosition.y - range, player.ExactPosition.y + range);
                    pos = new Vector2Int((int)newPos.x, (int)newPos.y);
                    if (SingletonBehaviour<GameManager>.Instance.IsFarmableDataTile(pos))
                    {
                        if (!surroundPositions.Contains(pos))
                        {
                            surroundPositions.Add(pos);
                        }
                    }
                }
            }

            if (surroundPositions.Count > 0)
            {
                // Cells are ranked by the distance from the cursor to the cell centre, so the cell
                // under the cursor is normally chosen.
                surroundPositions = surroundPositions.OrderBy(x => Vector2.Distance(mousePosFloat, (Vector2)x + new Vector2(0.5f, 0.5f))).ToList();
                pos = surroundPositions[0];
                SetSelectionOnTile(pos);
            }
            else
            {
                _selection.SetActive(false);
            }
        }

        public override void Use1()
        {
            if (SceneSettingsManager.Instance.GetCurrentSceneSettings == null || SceneSettingsManager.Instance.GetCurrentSceneSettings.mapType != MapType.Farm)
            {
                return;
            }
            // Placement needs the ground to accept a decoration and the cell to hold a different
            // tile, so using the item again on the same tile does nothing.
            if (SingletonBehaviour<GameManager>.Instance.CanPlaceDecoration(pos, PlacementType.Ground) &&
                SingletonBehaviour<TileManager>.Instance.GetTileInfo(pos) != tileInfo)
            {
                var previousTile = SingletonBehaviour<TileManager>.Instance.GetTileInfo(pos);
                if (previousTile != TileInfo.Blank)
                {
                    SingletonBehaviour<TileManager>.Instance.SetTile(pos,
                        ScenePortalManager.ActiveSceneIndex, TileInfo.Blank);
                    // The previous tile comes back as a pickup whose item id is 17000 plus the
                    // tile's enum value minus one, with y scaled by root two; e.g. enum value 3
                    // gives item 17002.
                    Pickup.Spawn(pos.x,
                        pos.y * Constants.SQRT_TWO, 0,
                        17000 + ((int)previousTile - 1), 1, false, 0.4f, Pickup.BounceAnimation.Normal, 0.3f,
                        250f);
                }
                
                SingletonBehaviour<TileManager>.Instance.SetTile(pos, ScenePortalManager.ActiveSceneIndex,
                tileInfo);
                
                Player.Instance.Inventory.RemoveItem(_tileItem.id);
                HoldAnimation();
            }
        }

        /// <summary>
        /// Kills any pending reset first, so repeated uses keep Hold at UseItem for a full 0.3 s
        /// after the latest use.
        /// </summary>
        public void HoldAnimation()
        {
            _holdAnimationTween?.Kill();
            Hold = SwingAnimation.UseItem;
            _holdAnimationTween = DOVirtual.DelayedCall(0.3f, () => Hold = SwingAnimation.None);
        }

        protected virtual void OnDisable()
        {
            // The selection is not a child of this object, so it is destroyed separately here,
            // except while quitting or during scene transitions.
            if (!GameManager.ApplicationQuitting && !GameManager.SceneTransitioning)
            {
                Destroy(_selection);
            }
        }

        protected void SetSelectionOnTile(Vector2Int position)
        {
            _selection.SetActive(true);
            // Centres the selection on the cell with y scaled by root two, shifts it by -6.25 on y
            // and z, and sizes the sprite to 1.25.
            _selection.gameObject.transform.position = new Vector3(position.x + 0.5f,
                (position.y + 0.5f) * Constants.SQRT_TWO, 0f);
            _selection.gameObject.transform.position += new Vector3(0, -6.25f, -6.25f);
            _selection.GetComponent<SpriteRenderer>().size = Vector2.one * 1.25f;
        }
    }
}
