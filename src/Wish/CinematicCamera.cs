/*
 * Plays a camera flythrough across recorded spots with DOTween, hiding a set of objects until the
 * last spot's time. Each spot holds an absolute time, a position, a rotation and an orthographic
 * zoom. The tween into spot i runs from spot i-1's time to spot i's, delayed by spot i-1's time.
 * Editor buttons record spots from the camera's current pose. OnValidate hands each spot this
 * transform so its own buttons can move or read the camera. Durations are differences of
 * neighbouring times, so times are expected to rise with the index.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using DG.Tweening;
using Sirenix.OdinInspector;

namespace Wish
{
    public class CinematicCamera : MonoBehaviour
    {
        public Ease ease = Ease.Linear;
        public List<CameraSpot> cameraSpots;
        public List<GameObject> objectsToTurnOn;
        [ButtonAttribute]
        public void CameraRoutine(UnityEngine.Events.UnityAction onComplete = null)
        {
            // Stops tweens still running on the transform from an earlier call, so a replay does
            // not blend with old moves.
            transform.DOKill();

            // Spot 0 is the starting pose, and the list needs at least one entry; its time serves
            // only as the first delay.
            transform.position = cameraSpots[0].location;
            transform.rotation = cameraSpots[0].rotation;

            transform.GetComponent<Camera>().orthographicSize = cameraSpots[0].zoom;

            foreach (var item in objectsToTurnOn)
            {
                item.SetActive(false);
            }

            // The hidden objects come back at the last spot's time, counted from this call.
            DOVirtual.DelayedCall(cameraSpots[cameraSpots.Count - 1].time, () =>
            {
                foreach (var item in objectsToTurnOn)
                {
                    item.SetActive(true);
                }
            });

            // Example: with times 0, 2 and 5, the move to spot 1 lasts 2 s from 0 s, and the move
            // to spot 2 lasts 3 s from 2 s. Only the last segment takes the chosen ease; the
            // earlier ones stay linear.
            for (int i = 1; i < cameraSpots.Count; i++)
            {
                // A copy per iteration, so the completion lambda sees this segment's index rather
                // than the loop's final value.
                int index = i;
                transform.DOMove(cameraSpots[i].location, cameraSpots[i].time - cameraSpots[i - 1].time).SetDelay(cameraSpots[i - 1].time)
                    .SetEase(i == cameraSpots.Count - 1 ? ease : Ease.Linear);
                transform.DORotateQuaternion(cameraSpots[i].rotation, cameraSpots[i].time - cameraSpots[i - 1].time).SetDelay(cameraSpots[i - 1].time)
                    .SetEase(i == cameraSpots.Count - 1 ? ease : Ease.Linear);

                transform.GetComponent<Camera>().
                    DOOrthoSize(cameraSpots[i].zoom, cameraSpots[i].time - cameraSpots[i - 1].time).SetDelay(cameraSpots[i - 1].time)
                    .SetEase(i == cameraSpots.Count - 1 ? ease : Ease.Linear).OnComplete(() =>
                    {
                        // Only the last segment's zoom tween calls onComplete, so it fires once,
                        // after the final spot.
                        if (index == cameraSpots.Count - 1)
                            onComplete?.Invoke();
                    });
            }
        }

        [ButtonAttribute]
        public void CaptureCameraSpot()
        {
            // The new spot's time starts at 0 and is set by hand; its transform link comes from
            // OnValidate.
            cameraSpots.Add(new CameraSpot()
            {
                location = transform.position,
                rotation = transform.rotation,
                zoom = transform.GetComponent<Camera>().orthographicSize,
            });
        }

        private void OnValidate()
        {
            if (cameraSpots != null)
            {
                foreach (var item in cameraSpots)
                {
                    // CameraSpot holds no camera reference of its own, and this wiring gives
                    // GoToSpot and SaveSpot one.
                    item.transform = transform;
                }
            }
        }

        private void Update()
        {

        }
    }
    [Serializable]
    public class CameraSpot
    {
        /// <summary>
        /// Seconds from the routine's start at which the camera reaches this spot.
        /// </summary>
        public float time;
        public Vector3 location;
        public Quaternion rotation;
        public float zoom = 7.5f;
        [HideInInspector] public Transform transform;

        [HorizontalGroup("1"), ButtonAttribute]
        public void GoToSpot()
        {
            transform.position = location;
            transform.rotation = rotation;
            transform.GetComponent<Camera>().orthographicSize = zoom;
        }

        [HorizontalGroup("1"), ButtonAttribute]
        public void SaveSpot()
        {
            location = transform.position;
            rotation = transform.rotation;
            zoom = transform.GetComponent<Camera>().orthographicSize;
        }
    }
}
