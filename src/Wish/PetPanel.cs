/*
 * Collects its child PetIcons once in Awake and redraws them on enable and whenever an icon
 * requests it.
 */
using UnityEngine;

namespace Wish
{
    public class PetPanel : MonoBehaviour
    {
        /// <summary>
        /// Filled at runtime from the children, so it is hidden from the Inspector.
        /// </summary>
        [HideInInspector]
        public PetIcon[] petIcons;
        private void Awake()
        {
            petIcons = GetComponentsInChildren<PetIcon>();
        }

        private void OnEnable()
        {
            UpdatePetImages();
        }

        public void UpdatePetImages()
        {
            foreach (PetIcon petIcon in petIcons)
            {
                petIcon.UpdatePetImage();
            }
        }
    }
}
