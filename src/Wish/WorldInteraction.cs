/*
 * Fills a prompt with one instantiated row per interaction string and moves a marker image beside
 * the chosen row. Each call clears the old rows and refreshes the Interact key label; the scroll
 * image appears only when more than one entry is given.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Wish
{
    public class WorldInteraction : Entity
    {
        public GameObject interactionObject;
        [SerializeField] private Transform interactionImage;
        [SerializeField] private Transform interactionsParent;
        [SerializeField] private GameObject interactionPrefab;
        [SerializeField] private GameObject scrollImage;
        [SerializeField] private TextMeshProUGUI interactButtonTMP;
        
        public void SetInteractionText(List<string> text)
        {
            scrollImage.SetActive(false);
            // The key label is refreshed before the empty check, so it updates even when no rows
            // are shown.
            interactButtonTMP.text = Settings.UserSettings.GetKeyBind(Button.Interact).keyCode.ToString();

            foreach (Transform child in interactionsParent)
            {
                Destroy(child.gameObject);
            }

            // Null or empty input leaves the prompt with no rows and the scroll image hidden;
            // Destroy removes the old rows only at the end of the frame.
            if (text == null || !(text.Count > 0))
            {
                return;
            }
            
            if (text.Count > 1)
            {
                scrollImage.SetActive(true);
            }

            for (int i = 0; i < text.Count; i++)
            {
                var interaction = Instantiate(interactionPrefab, interactionsParent);
                interaction.GetComponentInChildren<TextMeshProUGUI>().text = text[i];
            }
        }

        public void SetInteractionImage(int index)
        {
            // Rows are 35/48 units apart: index 0 places the marker at y ≈ -0.021, and index 2 at
            // -0.021 - 70/48 ≈ -1.479.
            interactionImage.localPosition = new Vector3(-1, -0.020833334f - index * 35 / 48.0f);
        }
    }
}
