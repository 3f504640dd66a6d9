/*
 * Plays the feedback of a fishing float. A full bite spawns ripples and a splash, then a second,
 * smaller ripple and another splash 0.25 s later, plays a sound and nudges the float forward and
 * back. A small bite does a lighter version with one ripple and no splash. Bobbing switches the
 * Animator set in Awake between its bobbing state and its other state.
 */
using UnityEngine;
using DG.Tweening;

namespace Wish
{
    public class Bobber : MonoBehaviour
    {
        Animator _animator;

        public FishingRod FishingRod { get; set; }

        void Awake()
        {
            _animator = GetComponent<Animator>();
        }

        /// <summary>
        /// Bite on rod
        /// </summary>
        public void Bite()
        {
            // small bite pt 1 & 2
            ParticleManager.Instance.InstantiateParticle(Prefabs.Instance.smallWaterDistortionRipples, transform.position + new Vector3(0f, 0.5f, 0f));
            ParticleManager.Instance.InstantiateParticle(Prefabs.Instance.waterSplashParticles, transform.position);
            DOVirtual.DelayedCall(0.25f, () => {
                ParticleManager.Instance.InstantiateParticle(Prefabs.Instance.verySmallWaterDistortionRipples, transform.position + new Vector3(0f, 0.5f, 0f));
                ParticleManager.Instance.InstantiateParticle(Prefabs.Instance.waterSplashParticles, transform.position);
            });

            // play sound
            AudioManager.Instance.PlayOneShot(Prefabs.Instance.bigBiteSound, transform.position, 0.25f, 0.1f, 1, 1);

            // do animation
            transform.DOBlendableMoveBy(new Vector3(0, 0, 0.3f), 0.225f);
            // Blendable moves add up, so this return move starts when the 0.225 s forward move
            // ends and the float comes back to where it started, 0.3 out and 0.3 back.
            transform.DOBlendableMoveBy(new Vector3(0, 0, -0.3f), 0.85f).SetDelay(0.225f);
        }

        public void SmallBite()
        {
            // small bite pt 1
            ParticleManager.Instance.InstantiateParticle(Prefabs.Instance.verySmallWaterDistortionRipples, transform.position + new Vector3(0f, 0.5f, 0f));

            // do animation
            transform.DOBlendableMoveBy(new Vector3(0, 0, 0.1f), 0.125f);
            transform.DOBlendableMoveBy(new Vector3(0, 0, -0.1f), 0.5f).SetDelay(0.125f);

            // play sound
            AudioManager.Instance.PlayOneShot(Prefabs.Instance.smallBiteSound, transform.position, 0.25f, 0.1f, 1, 1);
        }

        public void Bobbing(bool bobbing = true)
        {
            // Calling with no argument sets "Animation" to 0, the bobbing state; passing false
            // sets it to 1.
            _animator.SetInteger("Animation", bobbing ? 0 : 1);
        }
    }
}
