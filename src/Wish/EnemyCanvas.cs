/*
 * Holds inspector references to an enemy's level text, name text and health slider.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Wish {
    public class EnemyCanvas : MonoBehaviour {
        public TextMeshProUGUI level;
        public TextMeshProUGUI name;
        public Slider healthSlider;
    }
}
