/*
 * Shows a temporary row of heart icons for a relationship value, five points per heart, and
 * animates the partly filled hearts toward their new fill when the value rises or falls. Each call
 * clears the panel and rebuilds the hearts. The hearts pop in with a staggered scale tween only if
 * the panel was hidden. Each call also restarts one shared timer that hides the panel after ten
 * seconds. Subtract uses the same layout math but fills from the old value and drains toward the
 * new one.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Sirenix.OdinInspector;
using Steamworks;

namespace Wish
{
    public class RelationshipHUD : SingletonBehaviour<RelationshipHUD>
    {
        [SerializeField] private GameObject heartIconPrefab;
        [SerializeField] private Transform heartIconPanel;

        /// <summary>
        /// Pending hide timer; it is killed on each call so only the newest one can close the
        /// panel.
        /// </summary>
        private Tween panelTween;

        [Button]
        public void AddRelationshipLevel(int current, int add)
        {
            // Sampled before activation: when the panel was already showing, hearts appear at full
            // scale with no pop-in.
            bool opened = heartIconPanel.gameObject.activeInHierarchy;

            heartIconPanel.gameObject.SetActive(true);
            panelTween?.Kill();

            foreach (Transform child in heartIconPanel)
            {
                // Destroy is deferred to the end of the frame, so removing children while
                // iterating the transform does not disturb the loop.
                Destroy(child.gameObject);
            }

            int fullHearts = current / 5;
            // Counts the hearts beyond the full ones that the change touches; the loop below
            // creates one per started unit. Example: current 12, add 6 gives fullHearts 2 and
            // partFill 1.6, so two partial hearts, the first animating 0.4 to 1 and the second 0
            // to 0.6.
            float partFill = ((float)(current + add) / 5.0f) - fullHearts;

            for (int i = 0; i < fullHearts; i++)
            {
                GameObject heart = Instantiate(heartIconPrefab, heartIconPanel);

                if (!opened)
                {
                    heart.transform.localScale = Vector3.one * 0.35f;
                    heart.SetActive(false);

                    heart.transform.DOScale(Vector3.one, 0.35f).SetDelay(i * 0.06f).OnStart(() =>
                    {
                        heart.SetActive(true);
                    });
                }
            }

            for (int i = 0; i < partFill; i++)
            {
                GameObject heart = Instantiate(heartIconPrefab, heartIconPanel);
                // The prefab's first child must carry the Image whose fill is animated.
                Image heartImage = heart.transform.GetChild(0).GetComponent<Image>();

                if (!opened)
                {
                    heart.transform.localScale = Vector3.one * 0.35f;
                    heart.SetActive(false);

                    heart.transform.DOScale(Vector3.one, 0.35f).SetDelay((i + fullHearts) * 0.06f).OnStart(() =>
                    {
                        heart.SetActive(true);
                    });
                }

                float finalPart = 0.0f;
                float currentPart = 0.0f;

                if (partFill > 1.0f && i < partFill - 1.0f)
                {
                    finalPart = 1.0f;
                }
                else
                {
                    finalPart = ((float)(current + add) / 5.0f) - fullHearts - i;
                }

                // Only the first partial heart starts with some fill; later ones start empty.
                if (i == 0)
                {
                    currentPart = ((float)current / 5.0f) - fullHearts;
                }

                 // Maps a 0..1 heart fraction into the image's 1/7..6/7 fill range, e.g. 0.4
                 // becomes about 0.429.
                 finalPart = 1.0f / 7.0f + finalPart * 10.0f / 14.0f;
                 currentPart = 1.0f / 7.0f + currentPart * 10.0f / 14.0f;

                heartImage.fillAmount = currentPart;

                // Each later partial heart starts filling one second after the previous one.
                DOVirtual.Float(currentPart, finalPart, finalPart, (x) => { heartImage.fillAmount = x; }).SetDelay(i + 0.5f + fullHearts * 0.06f);
            }

            // The true argument makes the ten-second delay ignore time scale.
            panelTween = DOVirtual.DelayedCall(10.0f, () => { heartIconPanel.gameObject.SetActive(false); }, true);
        }

        [Button]
        public void SubtractRelationshipLevel(int current, int subtract)
        {
            bool opened = heartIconPanel.gameObject.activeInHierarchy;
            // From here on, current holds the new, lower value and current + subtract the old one.
            current -= subtract;

            heartIconPanel.gameObject.SetActive(true);
            panelTween?.Kill();

            foreach (Transform child in heartIconPanel)
            {
                Destroy(child.gameObject);
            }

            int fullHearts = current / 5;
            float partFill = ((float)(current + subtract) / 5.0f) - fullHearts;

            for (int i = 0; i < fullHearts; i++)
            {
                GameObject heart = Instantiate(heartIconPrefab, heartIconPanel);

                if (!opened)
                {
                    heart.transform.localScale = Vector3.one * 0.35f;
                    heart.SetActive(false);

                    heart.transform.DOScale(Vector3.one, 0.35f).SetDelay(i * 0.06f).OnStart(() =>
                    {
                        heart.SetActive(true);
                    });
                }
            }

            for (int i = 0; i < partFill; i++)
            {
                GameObject heart = Instantiate(heartIconPrefab, heartIconPanel);
                Image heartImage = heart.transform.GetChild(0).GetComponent<Image>();

                if (!opened)
                {
                    heart.transform.localScale = Vector3.one * 0.35f;
                    heart.SetActive(false);

                    heart.transform.DOScale(Vector3.one, 0.35f).SetDelay((i + fullHearts) * 0.06f).OnStart(() =>
                    {
                        heart.SetActive(true);
                    });
                }

                float finalPart = 0.0f;
                float currentPart = 0.0f;

                if (partFill > 1.0f && i < partFill - 1.0f)
                {
                    finalPart = 1.0f;
                }
                else
                {
                    finalPart = ((float)(current + subtract) / 5.0f) - fullHearts - i;
                }

                if (i == 0)
                {
                    currentPart = ((float)current / 5.0f) - fullHearts;
                }

                finalPart = 1.0f / 7.0f + finalPart * 10.0f / 14.0f;
                currentPart = 1.0f / 7.0f + currentPart * 10.0f / 14.0f;

                // The heart is shown at the old level first and then drains toward the new one.
                heartImage.fillAmount = finalPart;

                // The delay shrinks as i grows, so the rightmost heart drains first. Example: 18
                // minus 6 gives fullHearts 2 and partFill 1.6; the second heart drains 0.6 to 0
                // after 0.22 s, then the first drains 1 to 0.4 after 1.22 s.
                DOVirtual.Float(finalPart, currentPart, finalPart, (x) => { heartImage.fillAmount = x; }).SetDelay(partFill - i - 1.0f + 0.5f + fullHearts * 0.06f);
            }

            panelTween = DOVirtual.DelayedCall(10.0f, () => { heartIconPanel.gameObject.SetActive(false); }, true);
        }

    }
}
