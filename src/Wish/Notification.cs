using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Wish
{
    /// <summary>
    /// On-screen notice that shows a text and, for a nonzero item id, that item's icon and an "x"
    /// amount, then stores the amount. Fade and StopFade drive the CanvasGroup's alpha through
    /// DOTween.
    /// </summary>
    public class Notification : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI notificationTextTMP;
        [SerializeField] private TextMeshProUGUI amountTMP;
        [SerializeField] private GameObject notificationImageGameObject;
        [SerializeField] private Image notificationImage;
        public int Amount { get; private set; }

        public void SetupNotification(string text, int id = 0, int amount = 0)
        {
            notificationTextTMP.text = text;

            // An id of 0 means no item, so the icon area is hidden.
            if(id != 0)
            {
                notificationImageGameObject.SetActive(true);
                notificationImage.sprite = ItemDatabase.GetItemData(id).icon;
                notificationImage.preserveAspect = true;
                if (amount != 0) {
                    amountTMP.text = "x" + amount.ToString();
                }
            }
            else
            {
                notificationImageGameObject.SetActive(false);
            }

            Amount = amount;

            // Resets opacity so a reused notice is fully visible; a running fade tween is
            // stopped here.
            StopFade();
        }

        public void Fade(float duration) {
            // Alpha goes back to 1 first, so each fade starts from full opacity.
            GetComponent<CanvasGroup>().alpha = 1;
            GetComponent<CanvasGroup>().DOFade(0, duration);
        }

        public void StopFade() {
            // DOKill stops any tween on the CanvasGroup before the alpha is reset.
            GetComponent<CanvasGroup>().DOKill();
            GetComponent<CanvasGroup>().alpha = 1;
        }
    }
}
