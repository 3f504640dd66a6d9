/*
 * Spawns and removes player pets from a serialized list of pet prefabs, indexed at Awake by
 * lowercased name and by pet item id; a later entry with a duplicate name or id replaces the
 * earlier one. Spawning by item looks up the name from the id and delegates to the name overload.
 * That overload replaces any existing pet and keeps the new one across scene loads, and for the
 * local player it writes the pet's item into the current save.
 */
using System;
using System.Collections.Generic;
using Sirenix.Utilities;
using UnityEngine;

namespace Wish {
    public class PetManager : SingletonBehaviour<PetManager>
    {
        [SerializeField] private List<Pet> _pets;

        private Dictionary<string, Pet> _petDictionary;
        private Dictionary<int, Pet> _petIDDictionary;

        public void Awake() {
            _petDictionary = new Dictionary<string, Pet>();
            _petIDDictionary = new Dictionary<int, Pet>();
            foreach (Pet p in _pets) {
                _petDictionary[p.name.ToLower()] = p;
                _petIDDictionary[p.petItemData.id] = p;
            }
        }

        public string GetPetName(int petID) {
            return _petIDDictionary.TryGetValue(petID, out Pet pet) ? pet.name : "";
        }

        public Pet SpawnPet(Player player, PetItem item) {
            return SpawnPet(_petIDDictionary.TryGetValue(item.id, out Pet pet) ? pet.name : "", player, item);
        }
        public Pet SpawnPet(string pet, Player player, PetItem item) {
            // Empty text, whitespace or exactly lowercase "none" despawns the pet. This check runs
            // before lowercasing, so "None" goes on to the name lookup. An unknown item id reaches
            // here as an empty name and so also despawns.
            if (pet.IsNullOrWhitespace() || pet.Equals("none")) {
                DespawnPet(player);
                return null;
            }

            pet = pet.ToLower();
            // An unknown name returns null and leaves the existing pet in place.
            if (!_petDictionary.ContainsKey(pet)) return null;

            if (player.PlayerPet) {
                Destroy(player.PlayerPet.gameObject);
            }

            Pet newPet = Instantiate(_petDictionary[pet], player.transform.position + new Vector3(0, -1f), Quaternion.identity);
            if (item == null) {
                // Without an item, a fresh one is generated from the pet's own data, and its
                // petData x and y are then passed to Initialize.
                item = (PetItem) ItemDatabase.GetItemData<PetData>(newPet.petItemData.id).GenerateItem();
            }
            newPet.SetPetItem(item);
            DontDestroyOnLoad(newPet.gameObject);
            newPet.Initialize(player, new Vector2(item.petData.x, item.petData.y));

            player.SetPet(newPet);

            if (player == Player.Instance) {
                Debug.Log("Setting player pet");
                GameSave.Instance.CurrentSave.characterData.pet = item;
            }

            return newPet;
        }
        
        public void DespawnPet(Player player) {
            if (player.PlayerPet) {
                Destroy(player.PlayerPet.gameObject);
            }
            player.SetPet(null);
            if (player == Player.Instance) {
                GameSave.Instance.CurrentSave.characterData.pet = null;
            }
        }
    }
}
