/*
 * Shows a chat bubble over a sign while the player targets it and hides it afterwards, using
 * DOTween scale tweens. Target schedules the bubble to pop in after 0.25 seconds. UnTarget cancels
 * a pending pop-in and shrinks the bubble after another 0.25-second delay, waiting first for a
 * running grow tween to finish. Interact and EndInteract do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Wish
{
    public class Sign : Entity, IInteractable
    {
        [SerializeField]
        GameObject chatBubble;
        Tween enableTween, disableTween, enlargeTween;
        protected override void Awake()
        {
            base.Awake();
            chatBubble.SetActive(false);
        }
        public void Interact(int interactType)
        {
        }
        public void EndInteract(int interactType)
        {

        }
        public void Target()
        {
            // Only UnTarget clears enableTween, so repeated Target calls do not restart the delay.
            if (enableTween == null)
            {
                chatBubble.gameObject.SetActive(false);
                enableTween = DOVirtual.DelayedCall(.25f, EnableChatBubble);
                // Stops a shrink that is still pending, so a quick re-target does not hide the new
                // bubble.
                disableTween?.Kill();
                disableTween = null;
            }
        }

        public void UnTarget()
        {
            enableTween?.Kill();
            enableTween = null;
            if (enlargeTween != null && enlargeTween.IsActive())
            {
                // Queues the shrink after the grow tween, so the bubble reaches full size before
                // it closes.
                enlargeTween.onComplete += () => { DisableChatBubble(); };
            }
            else
            {
                DisableChatBubble();
            }
        }

        public virtual InteractionInfo InteractionPoint => new InteractionInfo()
        {
            transform = transform,
            interactionPoint = this.transform.position,
            interactionText = new List<string>() { ("") }
        };

        void EnableChatBubble()
        {
            chatBubble.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            enlargeTween = chatBubble.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            chatBubble.gameObject.SetActive(true);
        }
        void DisableChatBubble()
        {
            // Only one shrink starts until Target clears disableTween.
            if (disableTween == null)
            {
                disableTween = chatBubble.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.25f).SetEase(Ease.InSine).SetDelay(0.25f).OnComplete(() =>
                {
                    chatBubble.gameObject.SetActive(false);
                });
            }
        }
    }
}
