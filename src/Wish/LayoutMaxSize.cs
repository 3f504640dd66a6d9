/*
 * Sets a LayoutElement's minimum width from the TextMeshPro text length, capped at maxSize,
 * whenever UpdateSize is called, which can also happen in the editor.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Wish
{
    [ExecuteInEditMode]
    public class LayoutMaxSize : MonoBehaviour
    {
        public float sizePerCharacter = 3f;
        public int maxSize = 100;
        private TextMeshProUGUI _tmp;
        private LayoutElement _layoutElement;

        public void UpdateSize()
        {
            _tmp = GetComponent<TextMeshProUGUI>();
            _layoutElement = GetComponent<LayoutElement>();

            // Example: 10 characters at 3 each plus left and right margins of 5 gives 40; a
            // 40-character text gives 250, which is capped at 100.
            _layoutElement.minWidth = Mathf.Min(_tmp.text.Length * sizePerCharacter + _tmp.margin.x +
                                                _tmp.margin.z, maxSize);
        }
    }
}
