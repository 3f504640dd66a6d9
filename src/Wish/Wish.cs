/*
 * A held item that plays a wish sequence when used: the jar animates, a star flies out and upward,
 * the screen fades, and the star is destroyed. Wishing blocks a second wish until the sequence
 * ends. CompletedWish is false only from the start of the routine until the star launches. Each
 * frame, the item's local offset follows the direction the player faces.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

namespace Wish
{
    public class Wish : UseItem
    {
        [SerializeField]
        private AnimationClip _wishJarAnimation;

        [SerializeField]
        private GameObject _wishStarPrefab;

        [SerializeField]
        private Color _screenFadeColor;

        private Animator _animator;

        public bool Wishing { get; private set; }
        public bool CompletedWish { get; private set; } = false;

        private void Awake()
        {
            // The Animator must be on the first child.
            _animator = transform.GetChild(0).GetComponent<Animator>();
        }

        private void OnEnable()
        {
            UIHandler.Instance.EnableWishBottle();
            CompletedWish = true;
        }

        private void OnDisable()
        {
            UIHandler.Instance.DisableWishBottle();
        }

        public override void UseDown1()
        {
            // The Wishing check stops a second press from starting an overlapping routine.
            if (!Wishing)
                StartCoroutine(WishRoutine());
        }

        IEnumerator WishRoutine()
        {
            CompletedWish = false;
            _animator.SetTrigger("Wish");
            UIHandler.Instance.DisableWishBottle();
            Wishing = true;

            // For an animation 2 seconds long, the star appears at 1.25 s, the fade starts at 2.25
            // s, and Wishing clears at 3.25 s.
            yield return new WaitForSeconds(_wishJarAnimation.Duration - 0.75f); // timing for when to shoot the star out of the wish bottle
            CompletedWish = true;

            GameObject wishStar = Instantiate(_wishStarPrefab, transform.position + new Vector3(0f, -0.25f, -0.2f), Quaternion.identity);
            wishStar.transform.DOBlendableLocalMoveBy(new Vector3(4f, 24f, -12f), 2.25f).SetEase(Ease.InSine);

            yield return new WaitForSeconds(1f); // waitime until screen fades in

            SingletonBehaviour<ScenePortalManager>.Instance.ScreenFadeInOut(_screenFadeColor, 32f, () => Destroy(wishStar));

            yield return new WaitForSeconds(1f); // waitime until star fully goes back into the bottle and destroys

            Wishing = false;
        }

        private void Update()
        {
            // North and South differ only in z (±0.01); East and West mirror each other's x
            // offset.
            switch (player.facingDirection)
            {
                case Direction.North:
                    transform.localPosition = new Vector3(0f, -0.08333334f, 0.01f);
                    break;

                case Direction.South:
                    transform.localPosition = new Vector3(0f, -0.08333334f, -0.01f);
                    break;

                case Direction.East:
                    transform.localPosition = new Vector3(0.5416667f, -0.08333334f, 0);
                    break;

                case Direction.West:
                    transform.localPosition = new Vector3(-0.5416667f, -0.08333334f, 0);
                    break;

                default:
                    break;
            }
        }
    }
}
