/*
 * Shows one clothing option in the character-creation menu and passes clicks on to the menu's
 * character creation component. SetClothingImage has to run first, because it stores the layer
 * data and layer that the click handler and SetActive later pass on. It also picks the thumbnail
 * sprite. A click plays a sound and then applies that clothing and its colors to the stored layer.
 * SetActive marks this button's background as the active one and shows the item's menu name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Wish
{
    public class ClothingImageButton : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        private Image clothingImage;
        [SerializeField]
        private Image background;
        [SerializeField]
        private AudioClip audioClip;
        public ClothingLayerData clothingLayerData;
        /// <summary>
        /// Set only by SetClothingImage; until then it holds the type's default value.
        /// </summary>
        ClothingLayer layer;

        public void OnPointerClick(PointerEventData eventData)
        {
            AudioManager.Instance.PlayAudio(audioClip, 0.5f);
            MainMenuController.Instance.characterCreation.SetClothingLayerData(clothingLayerData, layer);
            MainMenuController.Instance.characterCreation.SetClothingColors(clothingLayerData, layer);
        }

        public void SetActive()
        {
            MainMenuController.Instance.characterCreation.SetActiveClothingImage(layer, background);
            MainMenuController.Instance.characterCreation.currentClothingTMP.text = clothingLayerData.menuName;
        }

        public void SetClothingImage(ClothingLayerData clothingLayerData, ClothingLayer layer)
        {
            this.clothingLayerData = clothingLayerData;
            this.layer = layer;
            // The thumbnail appears only when the first layer entry has at least one sprite.
            // Otherwise the image is cleared and hidden, even if an override sprite is set.
            if (clothingLayerData.ClotherLayerInfo != null && clothingLayerData.ClotherLayerInfo.Count > 0 && clothingLayerData.ClotherLayerInfo[0].sprites != null && clothingLayerData.ClotherLayerInfo[0].sprites.Length > 0)
            {
                // The override sprite, when present, is shown in place of the first sprite of the
                // first layer entry.
                if (clothingLayerData.mainMenuOverideSprite != null)
                {
                    clothingImage.sprite = clothingLayerData.mainMenuOverideSprite;
                }
                else
                {
                    clothingImage.sprite = clothingLayerData.ClotherLayerInfo[0].sprites[0];
                }
                clothingImage.enabled = true;
                // Resizes the image to the chosen sprite's own pixel size.
                clothingImage.SetNativeSize();
            }
            else
            {
                clothingImage.sprite = null;
                clothingImage.enabled = false;
            }
        }
    }
}
