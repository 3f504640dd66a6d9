using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Wish
{
    /// <summary>
    /// On each CharacterData.onLevelUp it shows "Level n profession!", shrinks the text from 1.2 to
    /// normal scale, and after 4 seconds fades the group out over 2 seconds.
    /// </summary>
    public class ProfessionLevelup : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI levelUpTMP;
        [SerializeField]
        private CanvasGroup canvasGroup;

        private Tween fadeTween;

        private void OnEnable()
        {
            CharacterData.onLevelUp += OnLevelUp;
            levelUpTMP.gameObject.SetActive(false);
        }

        private void OnDisable()
        {
            CharacterData.onLevelUp -= OnLevelUp;
        }

        private void OnLevelUp(ProfessionType profession, int level)
        {
            levelUpTMP.gameObject.SetActive(true);
            levelUpTMP.text = "Level " + level + " " + profession + "!";
            levelUpTMP.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            levelUpTMP.DOScale(1, .5f).SetEase(Ease.InBack);
            canvasGroup.alpha = 1;
            // The previous fade is killed so an earlier level-up cannot fade out this newer
            // message.
            fadeTween?.Kill();
            fadeTween = canvasGroup.DOFade(0, 2).SetDelay(4);
        }
    }
}
