/*
 * Colour swatch button for character creation. SetClothingColor stores a layer and colour and
 * tints the image from the ClothingColors lookup. A click forwards that same pair to character
 * creation, so SetClothingColor must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Wish
{
    public class ClothingColorButton : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private Image clothingImage;
        private ClothingLayer layer;
        private ClothingColor color;

        public void OnPointerClick(PointerEventData eventData)
        {
            MainMenuController.Instance.characterCreation.SetClothingColor(layer, color);
        }

        public void SetClothingColor(ClothingLayer layer, ClothingColor color)
        {
            this.layer = layer;
            this.color = color;
            clothingImage.color = MainMenuController.Instance.characterCreation.ClothingColors[color];
        }
    }
}
