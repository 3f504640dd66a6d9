/*
 * Lets the held item place a decoration. Each LateUpdate maps the mouse to a sub-tile position
 * (six per world unit) clamped around the player, moves a tinted preview sprite there and asks
 * GameManager whether placement is valid. Use1 places at that cached position, optionally after a
 * confirm dialogue that pauses the player. PlaceDecoration writes the decoration through
 * GameManager, removes one item and starts a short cooldown; subclasses extend it, and ModifyMeta
 * adds metadata.
 */
using System.Collections.Generic;
using UnityEngine;
using Steamworks;

namespace Wish
{
    /// <summary>
    /// A high execution order makes this component's LateUpdate run after most other scripts in the
    /// same frame.
    /// </summary>
    [DefaultExecutionOrder(10000)]
    public class Placeable : UseItem
    {
        [SerializeField] private bool useAbleByPlayer = true;

        [SerializeField] public float range = 4;
        [SerializeField] public Vector2 previewOffset = Vector2.zero;
        [SerializeField] private bool requireFarmMap;
        [SerializeField] private bool requireHouseMap;
        [SerializeField] public Decoration _decoration;
        [SerializeField] public Sprite _previewSprite;
        [SerializeField] public ItemData _itemData;
        [SerializeField] public bool _canDestroyDecorations;
        [SerializeField] public bool snapToTile;
        [SerializeField] public bool confirmPlacement;

        public Decoration Decoration => _decoration;

        private SpriteRenderer _decorationPreview;
        Vector2Int roundedMousePos;
        float width;
        bool confirmPlacing;

        bool canBePlaced;

        float placeTimer;

        protected virtual void Start()
        {
            if (!useAbleByPlayer) return;

            // This is half the decoration width in world units; for example, size.x 12 gives 1.
            width = _decoration.size.x / 6.0f / 2;
            MakeDecorationPreview();
        }

        protected virtual void LateUpdate()
        {
            // Nothing updates while the confirm dialogue is open, so the preview and
            // roundedMousePos stay on the spot being confirmed.
            if (!player.IsOwner || !useAbleByPlayer || !GameManager.Instance || confirmPlacing)
            {
                return;
            }
            if (!_decorationPreview) MakeDecorationPreview();

            // The work here is in sub-tile units (world × 6), and the cursor is clamped to ±range
            // world units around the player; range 4 gives ±24 sub-tiles.
            Vector2 mousePos = Utilities.MousePositionFloat() * 6;
            mousePos.x = Mathf.Clamp(mousePos.x, (player.ExactPosition.x - range) * 6, (player.ExactPosition.x + range) * 6);
            mousePos.y = Mathf.Clamp(mousePos.y, (player.ExactPosition.y - range) * 6, (player.ExactPosition.y + range) * 6);


            // Shifting left by half the width makes the cursor mark the decoration's centre, and
            // the int cast truncates the fraction.
            roundedMousePos = new Vector2Int((int)(mousePos.x - width * 6), (int)(mousePos.y));

            if (snapToTile)
            {
                // Snapping rounds x to the nearest multiple of 6 and floors y; for example, x 14
                // gives (17/6)*6 = 12 and x 15 gives 18.
                roundedMousePos.x = ((roundedMousePos.x + 3) / 6) * 6;
                roundedMousePos.y = (roundedMousePos.y / 6) * 6;
            }
            

            // Sub-tiles are converted back to world units, and y is divided by cos 45° to match
            // the preview's -45° tilt before it is lowered by 6.
            _decorationPreview.transform.position =
                            new Vector3(
                                roundedMousePos.x / 6f + previewOffset.x,
                                roundedMousePos.y / 6f / Mathf.Cos(Mathf.PI / 4) - 6 + previewOffset.y,
                                -6);

            Vector3Int pos = new Vector3Int(roundedMousePos.x, roundedMousePos.y, 0);

            // The flag is cleared first, then filled through the ref argument.
            canBePlaced = false;
            GameManager.Instance.InvalidDecorationPlacement(ref pos, _decoration, false, _canDestroyDecorations, ref canBePlaced);

            // Map-type requirements override GameManager's answer and turn the preview red.
            if (InvalidPlaceable()) canBePlaced = false;

            _decorationPreview.color = canBePlaced ? new Color(1, 1, 1, 0.6f) : new Color(1, 0.33f, 0.33f, 0.6f);

            // The cooldown set by PlaceDecoration only counts down here, so it does not run while
            // the confirm dialogue is open.
            placeTimer -= Time.deltaTime;
        }

        /// <summary>
        /// Returns true when a farm- or house-only item is used outside a scene whose settings have
        /// that map type, including a scene with no settings entry. An item not usable by the
        /// player always counts as invalid.
        /// </summary>
        bool InvalidPlaceable()
        {
            if(useAbleByPlayer)
            {
                if (requireFarmMap && !(SceneSettingsManager.Instance.sceneDictionary.ContainsKey((int)ScenePortalManager.ActiveSceneIndex) &&
                     SceneSettingsManager.Instance.sceneDictionary[(int)ScenePortalManager.ActiveSceneIndex].mapType == MapType.Farm))
                    return true;
                if (requireHouseMap && !(SceneSettingsManager.Instance.sceneDictionary.ContainsKey((int)ScenePortalManager.ActiveSceneIndex) &&
                     SceneSettingsManager.Instance.sceneDictionary[(int)ScenePortalManager.ActiveSceneIndex].mapType == MapType.House))
                    return true;
                return false;
            }
            
            return true;
        }

        protected virtual void OnDisable()
        {
            if (_decorationPreview) Destroy(_decorationPreview);
            if (!player.IsOwner) return;
            // This clears the pause a pending confirm dialogue may have added.
            Player.Instance.RemovePauseObject("placeable");
        }

        public override void Use1()
        {
            // Use is ignored during the cooldown after a successful placement, or when the last
            // LateUpdate judged the spot invalid.
            if (placeTimer > 0) return;
            if (InvalidPlaceable()) return;
            if (!canBePlaced)
            {
                return;
            }

            // With confirmPlacement, the first use opens the dialogue and Confirm places at the
            // frozen position. The close callback unpauses the player and clears confirmPlacing.
            if(confirmPlacement && !confirmPlacing)
            {
                confirmPlacing = true;
                Player.Instance.AddPauseObject("placeable");
                DialogueController.Instance.SetDefaultBox("");
                DialogueController.Instance.PushDialogue(new DialogueNode
                {
                    dialogueText = new List<string>() { "Are you sure you want to place your house here? It cannot be changed once placed." },
                    responses = new Dictionary<int, Response>()
                    {
                        {1, new Response{
                                responseText = delegate { return "Confirm."; },
                                action = delegate
                                {
                                    PlaceDecoration();
                                }
                            }
                        },
                        {2, new Response{
                                responseText = delegate { return "No."; }
                            }
                        }
                    }
                }, delegate { Player.Instance.RemovePauseObject("placeable"); confirmPlacing = false; });
            }
            else PlaceDecoration();
        }

        protected virtual void PlaceDecoration()
        {
            // Placement uses the position from the last LateUpdate; meta starts empty, and
            // subclasses may fill it through ModifyMeta.
            byte[] b = new byte[0];
            Vector3Int vect = new Vector3Int(roundedMousePos.x, roundedMousePos.y, 0);
            ModifyMeta(ref b, vect);
            var dec = GameManager.Instance.SetDecorationSubTile(vect, _itemData.id, b, true, true, true, false, _canDestroyDecorations);
            // Only a successful placement costs an item, removed by the placed decoration's id,
            // and starts the 0.125 s cooldown.
            if (dec)
            {
                //Spend item usage
                Player.Instance.Inventory.RemoveItem(dec.id, 1);
                placeTimer = 0.125f;
            }
        }

        /// <summary>
        /// By default no metadata is added.
        /// </summary>
        protected virtual void ModifyMeta(ref byte[] meta, Vector3Int placeSpot)
        {

        }

        /// <summary>
        /// The preview is parented to this item and tilted -45° about x, and LateUpdate sets its
        /// world position each frame.
        /// </summary>
        private void MakeDecorationPreview()
        {
            if (_decorationPreview) Destroy(_decorationPreview);

            _decorationPreview = new GameObject("Decoration Preview").AddComponent<SpriteRenderer>();
            _decorationPreview.sprite = _previewSprite;
            _decorationPreview.transform.localScale = new Vector3(1, 1, 1);
            _decorationPreview.transform.eulerAngles = new Vector3(-45, 0, 0);
            _decorationPreview.transform.SetParent(transform);
        }
    }
}
