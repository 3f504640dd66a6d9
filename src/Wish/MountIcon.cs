/*
 * Controls one icon in a pet panel whose look reflects whether its pet is unlocked and whether it
 * is the character's current choice.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Wish
{
    public class MountIcon : MonoBehaviour
    {
        public string pet;
        private Image petImage;
        private PetPanel petPanel;

        public bool Unlocked { get; private set; }

        private void Awake()
        {
            petPanel = GetComponentInParent<PetPanel>();
        }

        public void SetPet()
        {
            // When unlocked, this only refreshes the panel's icons; nothing is spawned.
            if (!Unlocked)
                return;
            petPanel.UpdatePetImages();
        }

        public void NoPet()
        {
            SingletonBehaviour<PetManager>.Instance.DespawnPet(Player.Instance);
            petPanel.UpdatePetImages();
        }

        public void UpdatePetImage()
        {
            if (!petImage)
            {
                petImage = GetComponent<Image>();
            }

            // An empty pet name counts as unlocked.
            Unlocked = SingletonBehaviour<GameSave>.Instance.GetProgressBoolCharacter("petunlock" + pet) || pet == "";

            if (!Unlocked)
            {
                petImage.color = Color.black;
                return;
            }

            // The selected pet is drawn opaque, while other unlocked pets are drawn at 40% alpha.
            if (SingletonBehaviour<GameSave>.Instance.GetProgressStringCharacter("pet").Equals(pet))
            {
                petImage.color = Color.white;
            }
            else
            {
                petImage.color = new Color(1, 1, 1, 0.4f);
            }
        }
    }
}
