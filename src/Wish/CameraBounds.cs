/*
 * Keeps the player's camera inside the box collider of the bounds object the player last entered,
 * clamping the camera every LateUpdate. Entering the trigger makes that instance the shared static
 * active bounds and seeds its previous position, while every other instance only clears its
 * per-axis reached flags. The execution order of -2 runs these callbacks ahead of scripts with the
 * default order.
 */
using UnityEngine;

namespace Wish
{
    [DefaultExecutionOrder(-2)]
    public class CameraBounds : MonoBehaviour
    {
        /// <summary>
        /// Static and shared by all instances, so only one bounds object clamps the camera at a
        /// time; it is set on trigger entry and not cleared in this class.
        /// </summary>
        private static CameraBounds ActiveBounds { get; set; }
        private BoxCollider2D _bounds;
        private bool _reachedBoundsX;
        private bool _reachedBoundsY;

        private void Awake()
        {
            _bounds = GetComponent<BoxCollider2D>();
        }

        private void LateUpdate()
        {
            if (!Player.Instance)
            {
                return;
            }

            // Inactive instances keep their flags cleared, so the flags describe only the current
            // activation.
            if (ActiveBounds != this)
            {
                _reachedBoundsX = false;
                _reachedBoundsY = false;
            }

            if (ActiveBounds != this)
            {
                return;
            }

            var player = Player.Instance;
            var cam = player.Camera;
            var orthSize = cam.orthographicSize;
            var orthWidth = orthSize * cam.aspect;
            // The horizontal limits pull the box edges in by half the view width (orthographic
            // size times aspect), so the view edge stops at the wall rather than the camera
            // centre; e.g. a box centred at 0 with width 20 and orthWidth 5 gives limits of -5 and
            // 5.
            var leftMax = _bounds.bounds.center.x - _bounds.size.x / 2 + orthWidth;
            var rightMax = _bounds.bounds.center.x + _bounds.size.x / 2 - orthWidth;
            // When the box is narrower than the view, the limits cross and the camera is pinned to
            // the box centre horizontally.
            if (rightMax < leftMax)
            {
                leftMax = _bounds.bounds.center.x;
                rightMax = _bounds.bounds.center.x;
            }
            // The vertical limits also add the camera's z position and scale the orthographic size
            // by Constants.SQRT_TWO.
            var bottomMax = _bounds.bounds.center.y - _bounds.size.y / 2 + cam.transform.position.z +
                            orthSize * Constants.SQRT_TWO;
            var topMax = _bounds.bounds.center.y + _bounds.size.y / 2 + cam.transform.position.z -
                         orthSize * Constants.SQRT_TWO + Constants.SQRT_TWO;
            // If the box is too short for the vertical range, fixed offsets from the box centre
            // replace both limits.
            if (topMax < bottomMax)
            {
                bottomMax = _bounds.bounds.center.y - 18 - 36f;
                topMax = _bounds.bounds.center.y - 11.667f - 36f;
            }

            Vector3 target = new Vector3(
                Mathf.Clamp(cam.transform.position.x, leftMax, rightMax),
                Mathf.Clamp(cam.transform.position.y, bottomMax, topMax),
                cam.transform.position.z);

            var diffX = Mathf.Abs((target - cam.transform.position).x);
            var diffY = Mathf.Abs((target - cam.transform.position).y);
            // Once the camera is within 0.01 of the clamp target on an axis, that axis is flagged
            // as reached, and the flag stays set while this instance remains active.
            if (diffX < 0.01f && !_reachedBoundsX)
            {
                _reachedBoundsX = true;
            }
            if (diffY < 0.01f && !_reachedBoundsY)
            {
                _reachedBoundsY = true;
            }

            cam.transform.position = new Vector3(
                _reachedBoundsX ? target.x : Mathf.Lerp(prevPosition.x, target.x, 3f * Time.deltaTime),
                _reachedBoundsY ? target.y : Mathf.Lerp(prevPosition.y, target.y, 3f * Time.deltaTime), target.z);

            cam.transform.position = target;

            // This value feeds the next frame's lerp and is first seeded from the player's
            // position on trigger entry.
            prevPosition = cam.transform.position;
        }

        private Vector3 prevPosition;
        private void OnTriggerEnter2D(Collider2D collider)
        {
            // Looks up the Player through the attached Rigidbody2D, so colliders on child objects
            // of the player also count.
            var player = collider.attachedRigidbody.GetComponent<Player>();

            if (player)
            {
                ActiveBounds = this;
                prevPosition = player.transform.position;
            }
        }
        private void OnTriggerExit2D(Collider2D collider)
        {
            if (collider.attachedRigidbody.GetComponent<Player>() && ActiveBounds != this)
            {
                _reachedBoundsX = false;
                _reachedBoundsY = false;
            }
        }
    }
}
