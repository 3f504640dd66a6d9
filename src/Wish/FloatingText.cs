/*
 * Shows a short-lived text popup: it sets the text, color and size, drifts upward by height over
 * duration, shrinks from 1.4 times its scale back to the original over half the duration, and
 * destroys itself when duration ends.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Wish
{
    public class FloatingText : MonoBehaviour
    {
        [SerializeField, HeaderAttribute("UI References")]
        private TextMeshProUGUI _damageText;

        public void SetFloatingText(string damage, float height, float duration, Ease ease, Color color, float fontSize)
        {
            _damageText.text = damage;
            _damageText.color = color;
            _damageText.fontSize = fontSize;
            transform.DOMoveY(transform.position.y + height, duration).SetEase(ease);
            // The original scale is captured before enlarging so the tween returns to it.
            Vector3 op = transform.localScale;
            transform.localScale *= 1.4f;
            transform.DOScale(op, duration/2).SetEase(Ease.InOutBounce);
            Destroy(gameObject, duration);
        }
    }
}
