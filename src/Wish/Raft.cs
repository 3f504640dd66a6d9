/*
 * Moves a raft back and forth along local X and drops splash particles around it at a fixed
 * interval. Start stores the start position and begins an endless yoyo tween. Update counts a
 * timer down and spawns four splashes at fixed offsets each time it drops below zero.
 */
using DG.Tweening;
using UnityEngine;

namespace Wish
{
    public class Raft : MonoBehaviour
    {
        [SerializeField] private ParticleSystem _splashParticles;
        [SerializeField] private float _splashInterval = 0.5f;

        private float _splashTimer;

        private Vector3 _startPos;
        
        void Start()
        {
            _startPos = transform.position;
            // Linear tween 9 units along local X over 3 seconds and back again, looping without
            // end (-1).
            transform.DOLocalMoveX(transform.localPosition.x + 9f, 3f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        }

        // Update is called once per frame
        void Update()
        {
            _splashTimer -= Time.deltaTime;
            if (_splashTimer < 0f)
            {
                ParticleManager.Instance.InstantiateParticle(_splashParticles, transform.position + new Vector3(1.9166666f, 1.9166666f, 0.5f));
                ParticleManager.Instance.InstantiateParticle(_splashParticles, transform.position + new Vector3(1.9166666f, 0.16666667f, 0.5f));
                ParticleManager.Instance.InstantiateParticle(_splashParticles, transform.position + new Vector3(0.33333334f, 1.9166666f, 0.5f));
                ParticleManager.Instance.InstantiateParticle(_splashParticles, transform.position + new Vector3(0.33333334f, 0.16666667f, 0.5f));
                // Adding the interval, rather than resetting the timer, keeps the rate steady; the
                // timer starts at 0, so the first burst comes on the first frame.
                _splashTimer += _splashInterval;
            }
        }
    }
}
