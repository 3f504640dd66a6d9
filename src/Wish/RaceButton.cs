/*
 * Shows one race option in the character-creation menu. SetRaceInfo stores the race and its
 * sprite. A click plays a sound and sets that race on the menu's character creation component.
 * SetActive highlights this button's background and writes the race into the same text field the
 * clothing buttons use.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Wish
{
    public class RaceButton : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        private Image clothingImage;
        [SerializeField]
        private Image background;
        [SerializeField]
        private AudioClip audioClip;
        private Race race;

        public void OnPointerClick(PointerEventData eventData)
        {
            AudioManager.Instance.PlayAudio(audioClip, 0.5f);
            MainMenuController.Instance.characterCreation.SetRace(race);
        }

        public void SetActive()
        {
            MainMenuController.Instance.characterCreation.SetActiveRaceImage(background);
            MainMenuController.Instance.characterCreation.currentClothingTMP.text = race.ToString();
        }

        public void SetRaceInfo(Race race, Sprite raceSprite)
        {
            this.race = race;
            clothingImage.sprite = raceSprite;
            clothingImage.SetNativeSize();
        }
    }
}
