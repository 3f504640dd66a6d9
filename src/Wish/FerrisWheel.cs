/*
 * Animates a ferris wheel: the wheel spins endlessly, a ghost bobs up and down, and the seats are
 * reset to a fixed tilt every frame.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
	public class FerrisWheel : Entity
    {
		[SerializeField] private Transform       wheel;
	    [SerializeField] private Transform       ghost;
        [SerializeField] private float           revolutionDuration = 20f;
        [SerializeField] private List<Transform> seats;

        protected override void Awake()
        {
	        base.Awake();

            // One full relative turn every revolutionDuration seconds, repeated without end.
            wheel.DORotate(new Vector3(0, 0, 360), revolutionDuration, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetRelative().SetLoops(-1);

            // Dropping it by 0.125 first makes the 0.25 yo-yo bob swing evenly around the starting
            // point.
            ghost.transform.localPosition = new Vector3(ghost.transform.localPosition.x, ghost.transform.localPosition.y - 0.125f, ghost.transform.localPosition.z + 0.125f);
            ghost.DOMove(new Vector3(0, 0.25f, -0.25f), 2).SetRelative().SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
        }

        private void LateUpdate()
        {
            foreach(Transform seat in seats)
            {
                // Runs after the wheel has moved, so the seats keep -45 degrees in x whatever
                // rotation they inherit.
                seat.eulerAngles = new Vector3(-45, 0, 0);
            }
        }
    }
}
