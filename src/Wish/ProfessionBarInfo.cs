/*
 * Shows a floating +xp label that sums gains arriving close together and hides itself five seconds
 * after the last gain.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Wish
{
    public class ProfessionBarInfo : MonoBehaviour
    {
        public Slider slider;
        public Tween fadeTween;
        public TextMeshProUGUI levelTMP;
        public TextMeshProUGUI expTMP;
        public TextMeshProUGUI currentEXPTMP;
        private Tween expTween;
        private float expStack;
        private void Awake()
        {
            expTMP.gameObject.SetActive(true);
            currentEXPTMP.gameObject.SetActive(false);
        }
        public void AddEXP(float exp)
        {
            expTMP.gameObject.SetActive(true);
            // While the previous hide timer is still running, the gain is added to the shown
            // total; otherwise the total restarts. For example, +10 then +5 within five seconds
            // shows +15 xp.
            if (expTween != null && expTween.IsActive())
            {
                expStack += exp;
            }
            else
            {
                expStack = exp;
            }
            expTMP.text = "+" + expStack + " xp";
            expTMP.transform.DOScale(new Vector3(1, 1, 1), 0.2f).SetEase(Ease.OutBack);
            // Killing the old timer restarts the five-second countdown from this gain.
            expTween?.Kill();
            expTween = DOVirtual.DelayedCall(5, () => expTMP.gameObject.SetActive(false));
        }
    }
}
