/*
 * Character-select screen that rebuilds one SavePanel per GameSave entry each time it is enabled
 * and clears them when it is disabled. A panel's select button loads that save, then either goes
 * to multiplayer character selection or starts a single-player game with the index. The delete
 * button records the index and opens a confirmation box. ConfirmDeleteCharacter deletes the save
 * and rebuilds the list; CancelDeleteCharacter only hides the box.
 */
using UnityEngine;
using UnityEngine.UI;
using BeardedManStudios.Forge.Networking;
using TMPro;
using ZeroFormatter;

namespace Wish {
    public class LoadCharacterMenu : MonoBehaviour
    {
        [SerializeField]
        [Header("UI References")]
        private Transform _characterSelectPanel;
        [SerializeField] private GameObject _confirmationBox;
        
        [Header("Prefabs")]
        [SerializeField] private SavePanel _savePanelPrefab;
        private int deleteIndex;

        private void OnEnable()
        {
            SetupSavePanels();
        }

        private void SetupSavePanels()
        {
            _confirmationBox.SetActive(false);
            
            foreach(Transform t in _characterSelectPanel)
            {
                // Destroy takes effect at the end of the frame, so old panels briefly sit next to
                // the new ones.
                Destroy(t.gameObject);
            }

            for (int i = 0; i < GameSave.Instance.Saves.Count; i++)
            {
                // A copy per iteration is needed because the for-loop variable is shared, and the
                // click lambdas would otherwise all see the final count.
                int index = i;

                GameSaveData characterData = GameSave.Instance.Saves[index];

                SavePanel savePanel = Instantiate(_savePanelPrefab, _characterSelectPanel);
                Debug.Log(index);
                Debug.Log(characterData.characterData.characterName);
                Debug.Log(characterData.worldData);
                Debug.Log(characterData.worldData.coins);
                Debug.Log("char " + characterData + " world " + characterData.worldData + " coins " + characterData.worldData.coins);
                savePanel.coinText.text = characterData.worldData.coins + " Coins";
                savePanel.playerNameText.text = characterData.characterData.characterName;
                // Counts days across years of 28 days each: year 2, day 3 gives 3 + 28 = 31.
                savePanel.dayYearText.text = "Day " + (characterData.worldData.time.Day + (characterData.worldData.time.Year - 1) * 28);
                savePanel.wishCountText.text = "0 Wishes";
                savePanel.timeOfDayText.text = characterData.worldData.time.ToShortTimeString();

                savePanel.selectButton.onClick.AddListener(() => 
                {
                    GameSave.Instance.LoadCharacter(index);

                    if (GameManager.Multiplayer)
                    {
                        MainMenuController.Instance.SelectCharacter();
                    }
                    else
                    {
                        MainMenuController.Instance.PlayGame(index);
                    }
                });

                savePanel.deleteButton.onClick.AddListener(() => 
                {
                    // deleteIndex is a single field, so confirming deletes the save whose delete
                    // button was pressed last.
                    deleteIndex = index;
                    _confirmationBox.SetActive(true);
                    _confirmationBox.GetComponentInChildren<TextMeshProUGUI>().text = "Are you sure you want to delete " + characterData.characterData.characterName + "?";
                });
            }
        }

        private void OnDisable()
        {
            foreach(Transform t in _characterSelectPanel)
            {
                Destroy(t.gameObject);
            }
        }

        public void ConfirmDeleteCharacter()
        {
            GameSave.Instance.DeleteCharacter(deleteIndex);
            // Rebuilding also hides the confirmation box and refreshes indices after the removal.
            SetupSavePanels();
        }

        public void CancelDeleteCharacter()
        {
            _confirmationBox.SetActive(false);
        }
    }
}
