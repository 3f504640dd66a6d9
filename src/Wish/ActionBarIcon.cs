/*
 * A hotbar slot that sets its hotkey label and exposes the ItemIcon found among its children.
 */
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Wish
{
    public class ActionBarIcon : MonoBehaviour
    {
        [SerializeField, Header("UI References")] private TextMeshProUGUI _hotKey;

        /// <summary>
        /// Looked up on every access rather than cached.
        /// </summary>
        public ItemIcon ItemImage => GetComponentInChildren<ItemIcon>();

        public void SetActionBarHotKey(string hotKey)
        {
            _hotKey.text = hotKey;
        }
    }
}
