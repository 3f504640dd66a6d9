/*
 * Holds UI references for an animal's level, name, hunger and relationship display.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Wish
{
    public class AnimalCanvas : MonoBehaviour
    {
        public TextMeshProUGUI level;
        public TextMeshProUGUI name;
        public Slider hungerSlider;
        public Slider relationshipSlider;
    }
}
