/*
 * Holds the scene references that CraftingTable drives: the bubble container, the world and screen
 * progress sliders, the recipe row parent, the cancel and close buttons and the queue slots.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Wish
{
    public class CraftingUI : MonoBehaviour
    {
        public Transform notificationContainer;
        public Slider worldProgressSlider;
        public Slider screenProgressSlider;
        public Transform craftingPane;
        public UnityEngine.UI.Button cancelButton;
        public UnityEngine.UI.Button closeButton;
        public List<ItemImage> craftingQueueImages;
    }
}
