/*
 * Hover highlight for a Button: the image shows while the pointer is over it, with a hover sound,
 * and each click plays a click sound at volume 0.5.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Wish {
    public class HighlightButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
        [SerializeField] private Image image;
        [SerializeField] private AudioClip hoverAudio;
        [SerializeField] private AudioClip clickAudio;

        private void Awake() {
            image.enabled = false;
            // Needs a UI Button on the same GameObject to attach the click sound.
            GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => AudioManager.Instance.PlayAudio(clickAudio, 0.5f));
        }

        private void OnDisable() {
            // Hides the highlight when the button is disabled, since no pointer-exit event may
            // arrive then.
            image.enabled = false;
        }

        public void OnPointerEnter(PointerEventData eventData) {
            image.enabled = true;
            AudioManager.Instance.PlayAudio(hoverAudio, 0.45f);
        }
        
        public void OnPointerExit(PointerEventData eventData) {
            image.enabled = false;
        }
    }
}
