using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Wish
{
    /// <summary>
    /// Holds the UI references for one save slot; LoadCharacterMenu fills the texts and wires both
    /// buttons.
    /// </summary>
    public class SavePanel : MonoBehaviour
    {
        public TextMeshProUGUI saveNumberText;
        public Image playerImage;
        public TextMeshProUGUI playerNameText;
        public TextMeshProUGUI dayYearText;
        public UnityEngine.UI.Button deleteButton;
        public UnityEngine.UI.Button selectButton;
        public TextMeshProUGUI timeOfDayText;
        public TextMeshProUGUI coinText;
        public TextMeshProUGUI wishCountText;
    }   
}
