using UnityEngine;
using TMPro;

namespace Wish
{
    /// <summary>
    /// Holds the text element used to display a help objective.
    /// </summary>
    public class HelpObjective : MonoBehaviour
    {
        public TextMeshProUGUI notificationTMP;
    }
}
