/*
 * Held food that plays an eating animation when used. A use starts a coroutine that tweens the
 * Graphics child with DOTween and sets an eating flag. Uses are ignored while the flag is set.
 * When the item is not eating, Update places it beside the player according to facing direction.
 * While eating, it holds a fixed local position. With autoplay, eating starts as soon as the
 * object awakes.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;

namespace Wish
{
    public class KickstarterFood : UseItem
    {
        [SerializeField] private float _healthAdd;
        [SerializeField] private bool _autoplay;
        /// <summary>
        /// Chooses the short sideways slide-in animation instead of the default drop with a z lift.
        /// </summary>
        [SerializeField] private bool _startAtTop;
        
        private bool _eating;

        public bool Eating => _eating;
        private Transform _itemGraphics;

        protected virtual void Awake()
        {
            // A direct child named Graphics is expected; the eating tweens move it.
            _itemGraphics = transform.Find("Graphics");
            // Autoplay starts eating in Awake, before Start has set any position.
            if (_autoplay)
                UseDown1();
        }

        protected virtual void Start()
        {
            // Sets the first placement before Update runs; from the next frame Update applies its
            // own offsets for each direction.
            switch (player.facingDirection)
            {
                case Direction.North:
                    transform.localPosition = new Vector3(0, 0, 0.01f);
                    break;
                case Direction.South:
                    transform.localPosition = new Vector3(0, 0, -0.01f);
                    break;
                case Direction.East:
                    transform.localPosition = new Vector3(0.5f, 0, 0);
                    break;
                case Direction.West:
                    transform.localPosition = new Vector3(-0.5f, 0, 0);
                    break;
            }
        }

        public override void UseDown1()
        {
            if (!_eating)
            {
                StartCoroutine(EatFoodRoutine());
            }
        }

        protected virtual void Update()
        {
            // While eating, facing direction is ignored and the item holds one fixed local offset.
            if (_eating)
            {
                transform.localPosition = new Vector3(0, -0.1f, -0.01f);
                return;
            }
            
            switch (player.facingDirection)
            {
                case Direction.North:
                    transform.localPosition = new Vector3(0, -0.08333334f, 0.01f);
                    break;
                case Direction.South:
                    transform.localPosition = new Vector3(0, -0.08333334f, -0.01f);
                    break;
                case Direction.East:
                    transform.localPosition = new Vector3(0.5416667f, -0.08333334f, 0f);
                    break;
                case Direction.West:
                    transform.localPosition = new Vector3(-0.5416667f, -0.08333334f, 0f);
                    break;
            }
        }

        private IEnumerator EatFoodRoutine()
        {
            _eating = true;
            // startY holds the graphics' starting local z, the value the z tweens return to.
            float startY = _itemGraphics.transform.localPosition.z;
            // z jumps to -1 first so the tweens below start from there.
            _itemGraphics.transform.localPosition = new Vector3(_itemGraphics.transform.localPosition.x, _itemGraphics.transform.localPosition.y, -1f);
            if (_startAtTop)
            {
                // From() animates x from 0.4 back to its current value over 0.3 s.
                _itemGraphics.DOLocalMoveX(0.4f, 0.3f).From().SetEase(Ease.OutSine);
                _itemGraphics.DOLocalMoveZ(startY, 0.3f).SetEase(Ease.OutSine);
                // The flag clears after 0.18 s, while the 0.3 s tweens are still running, so a new
                // use can start before they finish.
                yield return new WaitForSeconds(0.18f);
            }
            else
            {
                // y drops from 0.75 back to its current value over 1 s. Meanwhile z moves to -2.15
                // in 0.4 s and then back to startY over the following 0.6 s.
                _itemGraphics.DOLocalMoveY(0.75f, 1f).From();
                _itemGraphics.DOLocalMoveZ(-2.15f, 0.4f).SetEase(Ease.OutQuad);
                _itemGraphics.DOLocalMoveZ(startY, 0.6f).SetEase(Ease.InQuad).SetDelay(0.4f);
                // The flag clears at 0.9 s, 0.1 s before the 1 s y tween ends.
                yield return new WaitForSeconds(0.9f);
            }

            _eating = false;
        }
        
        public override void ReceiveUseEvent(Vector2 mousePosition, byte[] meta)
        {
           // A received use event ignores the mouse position and meta and takes the same path as a
           // local press.
           UseDown1();
        }
    }
}
