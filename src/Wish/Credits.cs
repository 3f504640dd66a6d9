/*
 * Plays the credits cutscene as a sequence of waits: fade the screen to black, show the credits
 * text, fade it in, scroll it upward for the rest of the song's length, then hide it and fade the
 * screen back before completing. Each fade or tween resumes the routine through Continue, and
 * Complete also hides the credits object.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Wish
{
    public class Credits : Cutscene
    {
        [SerializeField] private GameObject credits;
        [SerializeField] private RectTransform creditsTMP;
        [SerializeField] private AudioClip creditsSong;
        
        
        public override void Complete()
        {
            base.Complete();
            UIHandler.Instance.ShowAllUI(false);
            // Hiding the credits here as well as in the routine leaves the object inactive
            // whichever way Complete is reached.
            credits.SetActive(false);
        }

        protected override IEnumerator SceneRoutine()
        {
            ScenePortalManager.Instance.ScreenFadeOut(Color.black, 60, Continue);
            yield return WaitForContinue();
            
            credits.SetActive(true);
            
            // The text is reset to y = -260 and alpha 0 on every run, so a replay starts from the
            // same hidden position.
            creditsTMP.anchoredPosition = new Vector2(0, -260);
            CanvasGroup creditsAlpha = creditsTMP.GetComponent<CanvasGroup>();
            creditsAlpha.alpha = 0;
            
            // The fade starts after 2 seconds and lasts 3.5, so it finishes well inside the
            // 10-second wait that follows.
            creditsAlpha.DOFade(1, 3.5f).SetDelay(2f);
            yield return new WaitForSeconds(10);
            
            // The scroll lasts the clip length minus the 10 seconds already waited; a 190-second
            // clip gives a 180-second linear scroll to y = 1600, after which Continue resumes the
            // routine.
            creditsTMP.DOAnchorPos(new Vector2(0, 1600), creditsSong.length - 10, false).OnComplete(Continue).SetEase(Ease.Linear);
            yield return WaitForContinue();
            
            credits.SetActive(false);
            
            ScenePortalManager.Instance.ScreenFadeIn(Color.black, 120, Continue);
            yield return WaitForContinue();
            Complete();
        }
    }
}
