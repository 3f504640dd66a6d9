/*
 * Scene-load singleton holding an animal-count label that Awake hides; Initialize calls
 * SetupAnimalCapacity, and Order reports 10000 to the scene-load initialization.
 */
using TMPro;
using UnityEngine;

namespace Wish
{
    public class FarmAnimalHandler : SingletonBehaviour<FarmAnimalHandler>, IInitializeOnSceneLoad
    {
        // count
        [SerializeField]
        private TextMeshProUGUI _animalCountTMP;
        int currentAnimalCount;
        private int animalCapacity = 10;

        void Awake()
        {
            _animalCountTMP.gameObject.SetActive(false);
        }

        public void SetupAnimalCapacity()
        {
        }

        public bool CanPlaceNewFarmAnimal(int capacity)
        {
            // Returns true whatever capacity is passed.
            return true;
        }

        // IInitializeOnSceneLoad - order should always be after NPC Manager
        public void Initialize()
        {
            SetupAnimalCapacity();
        }
        public int Order => 10000;
    }
}
