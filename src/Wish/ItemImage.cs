/*
 * Displays one item slot in the UI, with icon, rarity background, amount text and extra icon
 * children, and runs the shared item tooltip while it is hovered. A static field records which
 * icon owns the tooltip, so only the first icon entered shows it until that icon is exited or
 * disabled. While an icon owns the tooltip, LateUpdate keeps the tooltip above the mouse and grows
 * the icon. Callers can hook onPointerDown, onHover (after half a second) and onEndHover.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using DG.Tweening;

namespace Wish
{
    public class ItemImage : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler
    {
        [Header("UI References")]
        [SerializeField]
        private Image _image;
        [SerializeField]
        private Image _rarityBackground;
        [SerializeField]
        private TextMeshProUGUI _amountTMP;
        [SerializeField]
        private Transform _extra;

        /// <summary>
        /// Set by Initialize. It may be null, and then hovering shows no tooltip.
        /// </summary>
        public Item Item { get; private set; }

        public bool Locked { get; set; }

        // How much does this display?
        public int Amount { get; private set; }

        public bool ShopItem { get; set; }


        private bool _pointerHovering;

        [SerializeField]
        private bool expandOnHover = true;
        [SerializeField]
        private bool enableRarityBackground = true;

        private Tween hoverTween;

        /// <summary>
        /// Shared across all instances; null means no icon currently owns the tooltip.
        /// </summary>
        private static ItemImage _currentHoveredIcon;

        public UnityEngine.Events.UnityAction onPointerDown;
        public UnityEngine.Events.UnityAction onHover;
        public UnityEngine.Events.UnityAction onEndHover;

        void LateUpdate()
        {
            // Expand is started again every frame while hovered. The tooltip sits 36 + 1.5 × Size
            // pixels above the mouse, for example 66 when Size is 20.
            if (_pointerHovering && _currentHoveredIcon == this)
            {
                if (expandOnHover)
                {
                    Expand();
                }

                // Update tooltip position, accounts for hover when dealing with multiple parents
                Tooltip.Instance.transform.position = Input.mousePosition + Vector3.up * (36 + Tooltip.Instance.Size * 1.5f);
            }
        }
        public void Expand()
        {
            // Scales to 1.25 but keeps the sign of this object's y scale, so a flipped icon stays
            // flipped. Contract returns to 1 the same way.
            _image.transform.DOScale(new Vector3(1.25f, 1.25f * Mathf.Sign(transform.localScale.y)), 0.2f).SetEase(Ease.OutCubic);
        }

        public void Contract()
        {
            _image.transform.DOScale(new Vector3(1f, 1f * Mathf.Sign(transform.localScale.y)), 0.2f).SetEase(Ease.OutCubic);
        }

        public void SetAmount(string text, int amount)
        {
            _amountTMP.text = text;
            // Amount is stored apart from the text, and it is the count the tooltip uses.
            Amount = amount;
        }

        public void Initialize(Item item)
        {
            Item = item;

            // A null item or an ID of 0 is shown as an empty slot: clear icon, extras removed, no
            // amount text and the common background.
            if (item == null || item.ID() == 0)
            {
                _image.sprite = null;
                _image.color = Color.clear;
                foreach (Transform t in _extra.transform)
                {
                    Destroy(t.gameObject);
                }
                _amountTMP.text = "";
                if (enableRarityBackground)
                {
                    _rarityBackground.sprite = Prefabs.Instance.commonRarityBackground;
                }
            }
            else
            {
                _image.enabled = true;

                ItemData itemData = ItemDatabase.GetItemData(item.ID());

                // If the item has no data entry the method stops here, leaving the previous
                // sprite, extras and amount text in place.
                if (!itemData)
                {
                    return;
                }

                _image.sprite = itemData.icon;

                _image.color = Color.white;
                _image.preserveAspect = true;

                // Old extra children are destroyed before the item adds its own, so extras don't
                // pile up across calls.
                foreach (Transform t in _extra.transform)
                {
                    Destroy(t.gameObject);
                }

                item.SetupItemIconExtra(_extra);

                // Empty amount until set later
                _amountTMP.text = "";

                if (enableRarityBackground)
                {
                    // Any rarity not listed falls back to the common background.
                    switch (itemData.rarity)
                    {
                        case ItemRarity.Common:
                            _rarityBackground.sprite = Prefabs.Instance.commonRarityBackground;
                            break;
                        case ItemRarity.Uncommon:
                            _rarityBackground.sprite = Prefabs.Instance.uncommonRarityBackground;
                            break;
                        case ItemRarity.Rare:
                            _rarityBackground.sprite = Prefabs.Instance.rareRarityBackground;
                            break;
                        case ItemRarity.Epic:
                            _rarityBackground.sprite = Prefabs.Instance.epicRarityBackground;
                            break;
                        case ItemRarity.Legendary:
                            _rarityBackground.sprite = Prefabs.Instance.legendaryRarityBackground;
                            break;
                        default:
                            _rarityBackground.sprite = Prefabs.Instance.commonRarityBackground;
                            break;
                    }
                }
            }
        }

        public void SetRarityBackground(Sprite sprite)
        {
            _rarityBackground.sprite = sprite;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // Takes the tooltip only when no other icon owns it and there is an item. A slot with
            // Amount 0 shows the tooltip for 1.
            if (_currentHoveredIcon == null && Item != null)
            {
                Tooltip.Instance.gameObject.SetActive(true);
                Item.GetToolTip(Tooltip.Instance, Amount != 0 ? Amount : 1, ShopItem);

                // Don't move at first frame, let layout positions update
                Tooltip.Instance.transform.position = Input.mousePosition + Vector3.up * 99999;

                _pointerHovering = true;
                _currentHoveredIcon = this;
            }

            // onHover is scheduled on every enter, even when this icon did not get the tooltip.
            hoverTween = DOVirtual.DelayedCall(0.5f, delegate {onHover?.Invoke(); });
        }

        IEnumerator DelayToolTipRoutine()
        {
            // Wait until tooltip finishes layout rebuild to properly display it
            yield return null;

            _pointerHovering = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            // Only the owner hides the tooltip and releases ownership. The pending hover call is
            // killed and onEndHover fires either way.
            if (_currentHoveredIcon == this)
            {
                _pointerHovering = false;
                Tooltip.Instance.gameObject.SetActive(false);
                _currentHoveredIcon = null;

                if (expandOnHover)
                {
                    // Always contract
                    Contract();
                }
            }

            hoverTween?.Kill();
            onEndHover?.Invoke();
        }

        /// <summary>
        /// Releases the tooltip if this icon owned it, so a destroyed or hidden slot can't leave it
        /// open or keep other icons from taking it.
        /// </summary>
        void OnDisable()
        {
            // Callled when parent is destroyed, accounts for hover
            if (_currentHoveredIcon == this)
            {
                _pointerHovering = false;
                Tooltip.Instance.gameObject.SetActive(false);
                _currentHoveredIcon = null;
            }

            hoverTween?.Kill();
            onEndHover?.Invoke();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            onPointerDown?.Invoke();
        }
    }
}
