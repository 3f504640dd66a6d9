/*
 * Holds the icon and count label that CraftingTable fills for each completed-item bubble.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Wish
{
    public class CraftingNotificationBubble : MonoBehaviour
    {
        [SerializeField] public Image notificationImage;
        [SerializeField] public TextMeshProUGUI notificationText;
    }
}
