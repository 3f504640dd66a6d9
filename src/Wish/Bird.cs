/*
 * Fades a bird's material in while moving it in from one side and ten units back over three
 * seconds, then plays its landing and starts pecking at random intervals. When _flyAway is set,
 * after a random 10 to 15 seconds it stops pecking, keeps flying the same way while moving back
 * and fading out, and destroys itself when the move ends.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

namespace Wish
{
    public class Bird : Entity
    {
        [SerializeField]
        private AnimationClip _landAnimation;
        [SerializeField]
        private bool _flyAway = true;
        private Animator _animator;
        protected override void Awake()
        {
            base.Awake();

            _animator = GetComponent<Animator>();

            // Fade in
            Renderer.material.SetColor("_Color", new Color(1, 1, 1, 0));
            Color color = Renderer.material.GetColor("_Color");
            DOTween.ToAlpha(() => color, x => Renderer.material.SetColor("_Color", x), 1, 3).SetEase(Ease.OutExpo);

            _animator.SetInteger("Animation", 3);

            // Fly in with animation
            transform.position = new Vector3(transform.position.x - 10 * transform.localScale.x, transform.position.y, transform.position.z - 10);
            transform.DOBlendableMoveBy(new Vector3(10 * transform.localScale.x, 0, 0), 3).SetEase(Ease.Linear);
            transform.DOBlendableMoveBy(new Vector3(0, 0, 10), 3).SetEase(Ease.OutSine).OnComplete(() => StartCoroutine(PeckRoutine()));

            // Landing is triggered half the landing clip's length before the three-second flight
            // ends, so the clip is centred on touchdown: a 1 s clip triggers at 2.5 s.
            DOVirtual.DelayedCall(3 - _landAnimation.Duration / 2, () =>
            {
                _animator.SetInteger("Animation", 0);
                _animator.SetTrigger("Land");
            });

            if (!_flyAway)
                return;

            // Fly out with animation
            DOVirtual.DelayedCall(Random.Range(10f, 15f), () =>
            {
                StopAllCoroutines();
                _animator.SetInteger("Animation", 3);
                transform.DOBlendableMoveBy(new Vector3(10 * transform.localScale.x, 0, 0), 3).SetEase(Ease.Linear);
                transform.DOBlendableMoveBy(new Vector3(0, 0, -10), 3).SetEase(Ease.InSine).OnComplete(() => Destroy(gameObject));

                Color birdColor = Renderer.material.GetColor("_Color");
                DOTween.ToAlpha(() => birdColor, x => Renderer.material.SetColor("_Color", x), 0, 3).SetEase(Ease.InExpo);
            });
        }

        /// <summary>
        /// Each run waits 3 to 5 seconds, triggers a peck and starts a new copy of itself, so
        /// pecking repeats until StopAllCoroutines or destruction.
        /// </summary>
        IEnumerator PeckRoutine()
        {
            yield return new WaitForSeconds(Random.Range(3f, 5f));
            _animator.SetTrigger("Peck");
            StartCoroutine(PeckRoutine());
        }
    }
}
