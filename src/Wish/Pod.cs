/*
 * Plays a scripted chase. ChaseDog resets the pod, dog and topee to their Awake positions and
 * sends all three along _paths, with the topee on a shifted variant. When the pod finishes its
 * path, it is swapped for a combined pod-and-dog object, and the length of that object's animation
 * clip times the later swaps. Pressing F9 replays the scene.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    public class Pod : AI
    {
        [Header("Pod Settings")]
        [SerializeField] private GameObject _podAndDog;
        [SerializeField] private AnimationClip _podAndDogAnimation;
        [SerializeField] private AI _dog, _topee;

        private Vector3 _dogStartPos, _podStartPos, _topeeStartPos;

        protected override void Awake()
        {
            base.Awake();
            // Start positions are captured once, so every ChaseDog run begins from the same
            // places.
            _podStartPos = transform.position;
            _dogStartPos = _dog.transform.position;
            _topeeStartPos = _topee.transform.position;
        }

        [Button]
        public void ChaseDog()
        {
            transform.position = _podStartPos;
            _dog.transform.position = _dogStartPos;
            _topee.transform.position = _topeeStartPos;

            _podAndDog.SetActive(false);
            _dog.gameObject.SetActive(true);
            gameObject.SetActive(true);

            SetFullPath(_paths, () => 
            {
                _podAndDog.SetActive(true);
                gameObject.SetActive(false);
                _podAndDog.transform.position = transform.position + new Vector3(-0.9f, 0, 0);
                // The combined object starts 0.9 units left of the pod and slides 1.2 units right
                // over 1.25 seconds.
                _podAndDog.transform.DOBlendableLocalMoveBy(new Vector3(1.2f, 0f, 0f), 1.25f).SetEase(Ease.OutQuad);
                // The timers run at fractions of the clip length: at the full length the pod and
                // dog come back, at 5/62 the dog heads 0.75 right of waypoint 4, and at 17/62 the
                // dog is hidden.
                DOVirtual.DelayedCall(_podAndDogAnimation.Duration, () =>
                {
                    _podAndDog.SetActive(false);
                    _dog.gameObject.SetActive(true);
                    gameObject.SetActive(true);
                });
                DOVirtual.DelayedCall(_podAndDogAnimation.Duration * 5 / 62, () =>
                {
                    _dog.SetTarget(_paths[4].location + new Vector2(0.75f, 0), 0, 0.8f);
                });
                DOVirtual.DelayedCall(_podAndDogAnimation.Duration * 17 / 62, () =>
                {
                    _dog.gameObject.SetActive(false);
                });
            });

            _dog.SetFullPath(_paths);

            List<PathDescription> dogPathForTopee = Utilities.Clone(_paths).ToList();
            PathDescription copy = (PathDescription)dogPathForTopee[1].Clone();
            copy.location += new Vector2(0, -1);
            dogPathForTopee.Add(copy);
            // Cloned first, so the shift lands on a new PathDescription rather than the object
            // previously at that index.
            dogPathForTopee[4] = (PathDescription)dogPathForTopee[4].Clone();
            dogPathForTopee[4].location += new Vector2(1, 0);
            // After the removal, the topee's list is waypoints 1, 2 and 3, the shifted waypoint 4,
            // any later waypoints, and then waypoint 1 moved one unit down; _paths needs at least
            // five entries.
            dogPathForTopee.RemoveAt(0);
            _topee.SetFullPath(dogPathForTopee, () => 
            {
                _topee.SetAnimationStatePermanent(0, Direction.South);
            });
        }

        protected override void FixedUpdate()
        {
            base.FixedUpdate();

            if (Input.GetKeyDown(KeyCode.F9))
            {
                ChaseDog();
            }
        }

    }
}
