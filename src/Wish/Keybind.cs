/*
 * Component holding references to a rebind button and its key label.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Wish
{
    public class Keybind : MonoBehaviour
    {
        public UnityEngine.UI.Button rebindButton;
        public TextMeshProUGUI keybindTMP;

    }
}
