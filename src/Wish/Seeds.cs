/*
 * Lets the player plant a held seed on tilled ground. Each LateUpdate, unless a scene transition
 * is running or the player is not the owner, it tests the 3×3 tiles around the cursor, kept within
 * 1.5 units of the player. It picks the hoed or watered tile whose centre is nearest the cursor,
 * stores it in pos and shows a detached selection marker there. Use1 plants on pos if the seed's
 * farm type matches the current one, removes one seed, plays the hold animation and a sound, and
 * raises onPlant, which MainQuestLineManager counts toward Intro1Quest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace Wish {
    
    [DefaultExecutionOrder(0)]
    public class Seeds : UseItem, IAnimationItem {
        [Header("Crop Settings")]
        [SerializeField] private Decoration _crop;
        [SerializeField] private GameObject _selection;
        [SerializeField] private SeedData _seedItem;
        
        private bool farmable = false;
        
        protected Vector2Int pos;
        protected Vector2Int prevPos;
        
        public static UnityEngine.Events.UnityAction<int> onPlant;

        private Tween _holdAnimationTween;

        public Decoration Crop => _crop;

        public SwingAnimation Hold { get; set; }


        protected virtual void Awake() {
            // Unparented so the marker stays in world space instead of moving with the held item;
            // for the same reason it is destroyed separately on disable.
            _selection.transform.SetParent(null);
            _selection.transform.localScale = new Vector3(1.0f, Mathf.Sqrt(2.0f), 1.0f);
            _selection.transform.rotation = Quaternion.identity;
            _selection.SetActive(false);
            
        }

        protected virtual void LateUpdate() {
            if (GameManager.SceneTransitioning || !player.IsOwner) return;
            Vector2 mousePosFloat = Utilities.MousePositionFloat();
            mousePosFloat.x = Mathf.Clamp(mousePosFloat.x, player.ExactGraphicsPosition.x - 1.5f, player.ExactGraphicsPosition.x + 1.5f);
            mousePosFloat.y = Mathf.Clamp(mousePosFloat.y, player.ExactGraphicsPosition.y - 1.5f, player.ExactGraphicsPosition.y + 1.5f);
            List<Vector2Int> successfulPositions = new List<Vector2Int>();
            for (int x = -1; x <= 1; x++) {
                for (int y = -1; y <= 1; y++) {
                    Vector2 newPosFloat = mousePosFloat + new Vector2(x, y);
                    // Each offset cell is clamped again, so near the limit several offsets land in
                    // the same tile; the Contains check keeps each tile only once.
                    newPosFloat.x = Mathf.Clamp(newPosFloat.x, player.ExactGraphicsPosition.x - 1.5f, player.ExactGraphicsPosition.x + 1.5f);
                    newPosFloat.y = Mathf.Clamp(newPosFloat.y, player.ExactGraphicsPosition.y - 1.5f, player.ExactGraphicsPosition.y + 1.5f);
                    pos = new Vector2Int((int) (newPosFloat.x), (int) (newPosFloat.y));
                    
                    if(TileManager.Instance.IsHoedOrWatered(pos) && !successfulPositions.Contains(pos)) {
                        successfulPositions.Add(pos);
                    }
                }    
            }

            if (successfulPositions.Count > 0) {
                // Ranks tiles by the distance from the cursor to each tile's centre: with the
                // cursor at (3.2, 4.9), tile (3, 4), centred at (3.5, 4.5), is 0.5 away and beats
                // tile (3, 5) at about 0.67.
                successfulPositions = successfulPositions.OrderBy(x => Vector2.Distance(mousePosFloat, (Vector2)x + new Vector2(0.5f, 0.5f))).ToList();
                pos = successfulPositions[0];
                SetSelectionOnTile(pos);
            } else {
                _selection.SetActive(false);
            }
        }
        
        public override void Use1() {
            if (TileManager.Instance.IsHoedOrWatered(pos)) {
                // Blocks a second plant on the tile just planted until another tile has been used.
                if (pos == prevPos) {
                    return;
                }

                if (_seedItem.farmType == TileManager.farmType) {
                    // Decoration sub-tiles use 6 units per tile, so tile (2, 3) maps to (12, 18);
                    // the seed is used up only when this placement succeeds.
                    if (GameManager.Instance.SetDecorationSubTile(new Vector3Int(pos.x * 6, pos.y * 6, 0), _seedItem.id)) {
                        Player.Instance.Inventory.RemoveItem(_seedItem.id);
                        HoldAnimation();
                        AudioManager.Instance.PlayOneShot(Prefabs.Instance.plantSeedsSound, transform.position, 0.25f, 0.1f);
                        prevPos = pos;
                        onPlant?.Invoke(_seedItem.id);
                    }
                } else {
                    AudioManager.Instance.PlayAudio(Prefabs.Instance.errorSound, 0.25f);
                    NotificationStack.Instance.SendNotification("This can't be planted here");
                }
            }
        }
        
        public void HoldAnimation() {
            Hold = SwingAnimation.UseItem;
            // Killing the previous timer means each plant restarts the full 0.5 second hold
            // instead of ending early.
            _holdAnimationTween?.Kill();
            _holdAnimationTween = DOVirtual.DelayedCall(0.5f, () => Hold = SwingAnimation.None);
        }

        protected virtual void OnDisable() {
            // The marker lives outside this object's hierarchy, so it is destroyed here; this is
            // skipped while quitting or changing scenes.
            if (!GameManager.ApplicationQuitting && !GameManager.SceneTransitioning) {
                Destroy(_selection);    
            }
        }
        
        protected void SetSelectionOnTile(Vector2Int position) {
            _selection.SetActive(true);
            _selection.transform.eulerAngles = new Vector3(0, 0, 0);
            _selection.transform.localScale = new Vector3(1.0f, Mathf.Sqrt(2.0f), 1.0f);
            // Tile y is multiplied by √2 to match the marker's vertical scale: tile (2, 3) gives
            // (2.5, about 4.95) before the depth offset is added to both y and z.
            Vector3 selectionPosition = new Vector3(position.x + 0.5f, (position.y + 0.5f) * Mathf.Sqrt(2.0f));
            float depth = GameManager.Instance.Depth(selectionPosition);
            selectionPosition = new Vector3(selectionPosition.x, selectionPosition.y + depth, selectionPosition.z + depth);
            _selection.gameObject.transform.position = selectionPosition;
            // Then shifted 0.25 down and 0.25 lower in z, and drawn at 1.25 tiles wide.
            _selection.gameObject.transform.position += new Vector3(0, -0.25f, -0.25f);
            _selection.GetComponent<SpriteRenderer>().size = Vector2.one * 1.25f;
        }
    }
}
