/*
 * A fish AI that notices the local player's bobber, swims to it, plays up to two random nibbles
 * and a real bite, and then flees unless the rod is reeling. OnTriggerStay2D picks an unclaimed
 * bobber on a ready rod. TargetBobber claims it through the rod's TargetFish and schedules a
 * delayed swim. When Pathing reports arrival, BiteRoutine starts. Flee, or the timeout after a
 * bite, releases the rod's references and returns the fish to wandering. Disable removes the fish
 * on scene unload when despawnOffScene is set and Scene matches the active scene name.
 */
namespace Wish {
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;
    using DG.Tweening;

    public class Fish : AI, IDisableOnSceneUnload {
        [Header("Fish Settings")]
        [SerializeField] public FishData fishData;

        /// <summary>
        /// Cleared for 5 seconds after a bite goes unreeled, which blocks OnTriggerStay2D from
        /// claiming another bobber.
        /// </summary>
        protected bool canBite = true;

        /// <summary>
        /// While this is non-null the fish is committed to one bobber, and OnTriggerStay2D ignores
        /// every other bobber.
        /// </summary>
        protected Bobber _targetBobber;
        protected Tween _goToBobberTween;

        protected Coroutine biteRoutine;

        public UnityAction onFishCaught;
        public UnityAction onTargetBobber;

        /// <summary>
        /// Leaving the bobber's trigger abandons it. Bobbers are recognised by collider name only.
        /// </summary>
        private void OnTriggerExit2D(Collider2D collider) {
            if (collider.name == "Bobber")
                Flee();
        }

        public override void Pathing() {
            Vector2 selfPosition = new Vector2(transform.position.x, transform.position.y);
            // The fish aims 0.375 units above the path location.
            Vector2 targetPosition = _pathingLocation + new Vector2(0, 0.375f);

            Vector2 displacement = targetPosition - selfPosition;

            // Doubling x makes horizontal error count four times as much in sqrMagnitude. For
            // example, (0.3, 0) becomes (0.6, 0), giving 0.36 > 0.225, so the fish keeps moving;
            // (0, 0.3) gives 0.09, so it stops.
            displacement.x *= 2f;

            if (displacement.sqrMagnitude > 0.225f) {
                targetVelocity = displacement.normalized * _interpolatedPathSpeed;
            }
            else {
                _rigidBody.velocity = Vector2.zero;
                targetVelocity = Vector2.zero;

                // The callback is cleared after one invoke, so the bite subscription added in
                // TargetBobber fires only once per arrival.
                onDestinationReached?.Invoke();
                onDestinationReached = null;

                SetAIState(AIState.Still);
            }
        }

        public void Catch() {
            onFishCaught?.Invoke();
        }

        public void Flee() {
            // The bobber is nulled below, so a running bite routine would dereference a null
            // bobber; it is stopped here.
            if (biteRoutine != null) {
                StopCoroutine(biteRoutine);
                biteRoutine = null;
            }

            // The rod's references are cleared only when they point at this fish, so another
            // fish's claim on the same rod survives.
            if (_targetBobber && (_targetBobber.FishingRod.CurrentFish == this || _targetBobber.FishingRod.TargetFish == this)) {
                if (_targetBobber != null) {
                    _targetBobber.FishingRod.CurrentFish = null;
                    _targetBobber.FishingRod.TargetFish = null;
                }
            }

            // Dropping the pending arrival callback stops a later arrival from starting a bite;
            // killing the tween below cancels a swim that has not yet begun.
            onDestinationReached = null;
            _targetBobber = null;
            SetAIState(AIState.Wander);
            _goToBobberTween?.Kill();
        }

        private void OnTriggerStay2D(Collider2D collider) {
            if (_targetBobber != null || !canBite)
                return;

            if (collider.name == "Bobber") {
                Bobber bobber = collider.GetComponent<Bobber>();

                // Only bobbers on the local player's rod are considered, and only when the rod is
                // ready and no fish has claimed it.
                if (bobber && bobber.FishingRod.Player == Player.Instance) {
                    if (bobber.FishingRod.ReadyForFish && bobber.FishingRod.TargetFish == null) {
                        TargetBobber(collider, bobber);
                    }
                }
            }
        }

        private void TargetBobber(Collider2D collider, Bobber bobber) {
            if (GameManager.Multiplayer)
                onTargetBobber?.Invoke();

            _targetBobber = bobber;
            bobber.FishingRod.TargetFish = this;

            // The wait before swimming is a random 1–5 seconds divided by fishAttractionRate; a
            // rate of 2 gives 0.5–2.5 s. The final true makes DOTween ignore time scale.
            _goToBobberTween = DOVirtual.DelayedCall(Random.Range(1f, 5f) / bobber.FishingRod.fishAttractionRate, () => {
                SetTarget(collider.transform.position, 1f);
            }, true);

            // Pathing invokes and then clears onDestinationReached, so the bite starts once the
            // fish reaches the bobber.
            onDestinationReached += () => {
                biteRoutine = StartCoroutine(BiteRoutine());
            };
        }

        private IEnumerator BiteRoutine() {
            if (!isActiveAndEnabled) {
                yield break;
            }

            float delay = Random.Range(0.1f, 0.2f);
            yield return new WaitForSeconds(delay);

            // Each nibble moves the graphics 0.35 units opposite the facing direction over time
            // seconds, then back over 0.275 s. The moves are blendable, so they add to any other
            // tween on graphics. Facing North, for example, gives (0, -0.35) and then (0, +0.35).
            if (Utilities.Chance(0.6f)) { // Small Bite
                _targetBobber.SmallBite();

                float time = Random.Range(1f, 3f);
                switch (FacingDirection) {
                    case Direction.North:
                        graphics.DOBlendableLocalMoveBy(new Vector3(0, -0.35f, 0), time);
                        break;
                    case Direction.South:
                        graphics.DOBlendableLocalMoveBy(new Vector3(0, 0.35f, 0), time);
                        break;
                    case Direction.East:
                        graphics.DOBlendableLocalMoveBy(new Vector3(-0.35f, 0, 0), time);
                        break;
                    case Direction.West:
                        graphics.DOBlendableLocalMoveBy(new Vector3(0.35f, 0, 0), time);
                        break;
                }
                yield return new WaitForSeconds(time);
                switch (FacingDirection) {
                    case Direction.North:
                        graphics.DOBlendableLocalMoveBy(new Vector3(0, 0.35f, 0), 0.275f);
                        break;
                    case Direction.South:
                        graphics.DOBlendableLocalMoveBy(new Vector3(0, -0.35f, 0), 0.275f);
                        break;
                    case Direction.East:
                        graphics.DOBlendableLocalMoveBy(new Vector3(0.35f, 0, 0), 0.275f);
                        break;
                    case Direction.West:
                        graphics.DOBlendableLocalMoveBy(new Vector3(-0.35f, 0, 0), 0.275f);
                        break;
                }
                yield return new WaitForSeconds(0.275f);
            }
            
            // This second nibble is rolled independently of the first, with a 0.75–4 s hold, so
            // neither, one or both nibbles can precede the bite.
            if (Utilities.Chance(0.4f)) { // Small Bite
                _targetBobber.SmallBite();

                float time = Random.Range(0.75f, 4f);
                switch (FacingDirection) {
                    case Direction.North:
                        graphics.DOBlendableLocalMoveBy(new Vector3(0, -0.35f, 0), time);
                        break;
                    case Direction.South:
                        graphics.DOBlendableLocalMoveBy(new Vector3(0, 0.35f, 0), time);
                        break;
                    case Direction.East:
                        graphics.DOBlendableLocalMoveBy(new Vector3(-0.35f, 0, 0), time);
                        break;
                    case Direction.West:
                        graphics.DOBlendableLocalMoveBy(new Vector3(0.35f, 0, 0), time);
                        break;
                }
                yield return new WaitForSeconds(time);
                switch (FacingDirection) {
                    case Direction.North:
                        graphics.DOBlendableLocalMoveBy(new Vector3(0, 0.35f, 0), 0.275f);
                        break;
                    case Direction.South:
                        graphics.DOBlendableLocalMoveBy(new Vector3(0, -0.35f, 0), 0.275f);
                        break;
                    case Direction.East:
                        graphics.DOBlendableLocalMoveBy(new Vector3(0.35f, 0, 0), 0.275f);
                        break;
                    case Direction.West:
                        graphics.DOBlendableLocalMoveBy(new Vector3(-0.35f, 0, 0), 0.275f);
                        break;
                }
                yield return new WaitForSeconds(0.275f);
            }
            
            // The real bite hands this fish to the rod through HasFish.
            _targetBobber.Bite();

            _targetBobber.FishingRod.HasFish(this);

            // The player has 0.6 s of unscaled time to start reeling. If the rod is Reeling by
            // then, the fish stays hooked.
            DOVirtual.DelayedCall(0.6f, () => {
                if (_targetBobber != null && _targetBobber.FishingRod.Reeling)
                    return;

                Flee();

                // Bites are blocked for 5 seconds before canBite is restored.
                canBite = false;
                DOVirtual.DelayedCall(5, () => {
                    canBite = true;
                });

                if (_targetBobber != null) {
                    if (_targetBobber.FishingRod.CurrentFish == this) {
                        _targetBobber.FishingRod.CurrentFish = null;
                    }
                    if (_targetBobber.FishingRod.TargetFish == this) {
                        _targetBobber.FishingRod.TargetFish = null;
                    }
                }

                // The fish swims 2.25 units from its current position in a random direction.
                SetTarget(transform.position + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized * 2.25f, 0);
                _targetBobber = null;
            }, true);
        }

        public void Disable() {
            // In multiplayer the owning client raises onDisable instead of destroying the object
            // locally; every other case destroys the GameObject directly.
            if (despawnOffScene && Scene.Equals(ScenePortalManager.ActiveSceneName)) {
                // destroy
                if (GameManager.Multiplayer && IsOwner) {
                    onDisable?.Invoke();
                }
                else {
                    Destroy(gameObject);
                }
            }
        }

        public int Order => 50;
    }
}
