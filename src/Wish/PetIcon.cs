/*
 * Controls one selectable pet icon. It spawns or despawns the player's pet, then asks the parent
 * PetPanel to redraw every icon according to unlock and selection state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Wish
{
    public class PetIcon : MonoBehaviour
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
            if (!Unlocked)
                return;

            // Spawns the pet first so the refresh below sees the new selection.
            SingletonBehaviour<PetManager>.Instance.SpawnPet(pet, Player.Instance, null);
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

            // An empty pet name counts as unlocked, so that icon is always selectable.
            Unlocked = SingletonBehaviour<GameSave>.Instance.GetProgressBoolCharacter("petunlock" + pet) || pet == "";

            if (!Unlocked)
            {
                // Locked pets show as a black silhouette and skip the selection check.
                petImage.color = Color.black;
                return;
            }

            if (SingletonBehaviour<GameSave>.Instance.GetProgressStringCharacter("pet").Equals(pet))
            {
                petImage.color = Color.white;
            }
            else
            {
                // Unlocked but unselected pets are drawn at 40% alpha.
                petImage.color = new Color(1, 1, 1, 0.4f);
            }
        }
    }
}
