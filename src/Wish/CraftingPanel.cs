/*
 * Shows one recipe row in the crafting window: its inputs with have/need counts, its output, the
 * total craft time and a chosen amount from 1 to 999. CraftingTable creates the row and calls
 * Initialize. More and Fewer change Amount, and UpdateAmount clamps it and redraws the row through
 * UpdateItemImages. Craft hands the recipe and Amount back to the table, while the pointer
 * handlers and Highlight methods only swap colours and the background sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

namespace Wish
{
    public class CraftingPanel : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public ItemImage input1Image;
        public ItemImage input2Image;
        public ItemImage input3Image;
        public ItemImage outputImage;
        public TextMeshProUGUI outputTMP;
        public TextMeshProUGUI craftTimeTMP;
        public TextMeshProUGUI craftTMP;
        public TextMeshProUGUI amountTMP;
        public Image backgroundImage;
        public Image fewerImage;
        public Image moreImage;
        public Image craftImage;
        public Color highlightColor;
        public Color unhighlightColor;
        public Color craftButtonHighlightColor;
        public Color craftButtonUnHighlightColor;

        [SerializeField] private Sprite highlightImage;
        [SerializeField] private Sprite unHighlightImage;

        private CraftingTable craftingTable;
        private Recipe recipe;
        /// <summary>
        /// Number of crafts that Craft queues. Initialize sets it back to 1, and
        /// CraftingTable.Refresh calls Initialize on every panel, so any inventory change while the
        /// window is open resets it to 1.
        /// </summary>
        public int Amount { get; private set; } = 1;

        private void Awake()
        {
            Highlight(false);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            Highlight(true);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Highlight(false);
        }

        public void Initialize(CraftingTable craftingTable, Recipe recipe)
        {
            this.craftingTable = craftingTable;
            this.recipe = recipe;

            UpdateItemImages(recipe);

            Highlight(false);
            HighlightFewer(false);
            HighlightMore(false);
            Amount = 1;
            UpdateAmount();
        }

        /// <summary>
        /// Slots two and three are blanked when the recipe has fewer inputs. Slot one is always
        /// filled, so a recipe needs at least one input.
        /// </summary>
        private void UpdateItemImages(Recipe recipe)
        {
            InitializeInput(recipe, input1Image, 0);
            if (recipe.input.Count >= 2)
            {
                InitializeInput(recipe, input2Image, 1);
            }
            else
            {
                input2Image.Initialize(null);
                input2Image.SetAmount("", 1);
            }
            if (recipe.input.Count >= 3)
            {
                InitializeInput(recipe, input3Image, 2);
            }
            else
            {
                input3Image.Initialize(null);
                input3Image.SetAmount("", 1);
            }

            outputImage.Initialize(ItemDatabase.GetItemData(recipe.output.item.id).GetItem());
            // The output count label stays blank when the recipe makes a single item.
            outputImage.SetAmount(recipe.output.amount > 1 ? recipe.output.amount.ToString() : "", recipe.output.amount);

            // The time covers the whole Amount. For example, 0.25 hours × 2 = 0.5 shows "30 min",
            // and 0.25 × 6 = 1.5 shows "1.5 hour".
            float craftTime = recipe.hoursToCraft * this.Amount;
            craftTimeTMP.text = craftTime < 1 ? string.Format("{0:0}", craftTime * 60) + " min" : string.Format("{0:0.0}", craftTime) + " hour";

            outputTMP.text = recipe.output.item.name;
        }

        public void Highlight(bool highlight)
        {
            outputTMP.color = highlight ? highlightColor : unhighlightColor;
            backgroundImage.sprite = highlight ? highlightImage : unHighlightImage;
        }

        public void HighlightFewer(bool highlight)
        {
            fewerImage.color = highlight ? highlightColor : unhighlightColor;
        }

        public void HighlightMore(bool highlight)
        {
            moreImage.color = highlight ? highlightColor : unhighlightColor;
        }

        public void HighlightCraftButton(bool highlight)
        {
            craftImage.color = highlight ? craftButtonHighlightColor : craftButtonUnHighlightColor;
            craftTMP.color = highlight ? highlightColor : unhighlightColor;
        }

        public void Craft()
        {
            // The table checks CanCraft again, so a row showing an amount the player can't afford
            // queues nothing.
            craftingTable.Craft(this.recipe, this.Amount);
        }

        public void More()
        {
            // Holding either Shift key steps by 5 instead of 1. UpdateAmount clamps the result.
            this.Amount += Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift) ? 5 : 1;
            UpdateAmount();
        }
        public void Fewer()
        {
            this.Amount -= Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift) ? 5 : 1;
            UpdateAmount();
        }

        private void InitializeInput(Recipe recipe, ItemImage itemImage, int index)
        {
            itemImage.Initialize(ItemDatabase.GetItemData(recipe.input[index].item.id).GetItem());
            int amountToCompare = Player.Instance.Inventory.GetAmount(recipe.input[index].item.id);
            // The need scales with Amount. At 2 per craft and Amount 3 the need is 6, so with 4
            // owned the label reads "4/6" and the red rarity background is set.
            int amountRequires = recipe.input[index].amount * Amount;
            if (amountToCompare < amountRequires)
            {
                itemImage.SetRarityBackground(SingletonBehaviour<Prefabs>.Instance.redRarityBackground);
            }
            itemImage.SetAmount(amountToCompare + "/" + amountRequires, amountRequires);
        }

        private void UpdateAmount()
        {
            // The amount is clamped before use, so Fewer from 3 with Shift gives -2 and then 1.
            // The amount text fades to 0.3 alpha when the inventory can't cover this many crafts,
            // and the images are redrawn so the have/need labels and time match the new amount.
            this.Amount = Mathf.Clamp(this.Amount, 1, 999);
            amountTMP.color = craftingTable.CanCraft(this.recipe, this.Amount, Player.Instance.Inventory) ? unhighlightColor : new Color(unhighlightColor.r, unhighlightColor.g, unhighlightColor.b, 0.3f);
            amountTMP.text = this.Amount.ToString();
            UpdateItemImages(this.recipe);
        }
    }
}
