/*
 * MountManager indexes the serialized PlayerMount list by id. PlayerMount applies and reverses a
 * ridden mount's effects on its owner. SetPlayer must run first, because it supplies the owner,
 * animation layers and Animator that Update, SummonMount and UnMount use. SummonMount then adds
 * the speed multiplier and animation flags, and UnMount removes them and hides the mount.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Wish {
    public class MountManager : SingletonBehaviour<MountManager> {
        [SerializeField] private List<PlayerMount> mounts;
        Dictionary<int, PlayerMount> mountDictionary = new Dictionary<int, PlayerMount>();

        private void Awake() {
            foreach (var mount in mounts) {
                // When an id repeats, the last mount in the list wins.
                mountDictionary[mount.id] = mount;
            }
        }


        /// <summary>
        /// Unknown ids return null.
        /// </summary>
        public PlayerMount GetMountByID(int id) {
            if (mountDictionary.TryGetValue(id, out PlayerMount toReturn)) {
                return toReturn;
            }

            return null;
        }
    }

    /// <summary>
    /// Execution order 1000 runs Update after scripts at the default order, so its offset is
    /// written after theirs each frame.
    /// </summary>
    [DefaultExecutionOrder(1000)]
    public class PlayerMount : MonoBehaviour
    {
        public int id = 1;

        public bool OnMount { get; private set; }
        public bool freezeJumpAnimations = true;
        public bool grabAnimations = true;
        public Vector2 playerOffset;
        FloatRef moveSpeed = new FloatRef {value = 1.3f};

        public bool rotateChestDirection;

        private PlayerAnimationLayers animationLayers;
        private Player owner;
        private Animator animator;


        private void Update() {
            // While dismounted, the offset is forced back to zero each frame.
            if (!OnMount) {
                animationLayers.Offset = Vector2.zero;
                return;
            } 
            
            animationLayers.Offset = playerOffset;
            UpdateAnimator();
        }

        
        private void UpdateAnimator() {
            animator.SetInteger("Direction", (int) owner.facingDirection);
            animator.SetFloat("Speed", owner.input.magnitude);
        }

        public void SetPlayer(Player player) {
            owner = player;
            animationLayers = player.AnimationLayers;
            animator = GetComponent<Animator>();
            UpdateAnimator();
        }

        public void SummonMount() {
            OnMount = true;

            owner.FreezeWalkAnimations = true;
            owner.moveSpeedMultipliers.Add(moveSpeed);

            animationLayers.rotateChestDirection = rotateChestDirection;
            owner.rotateChestDirection = rotateChestDirection;

            owner.FreezeJumpAnimation = freezeJumpAnimations;
            animationLayers.grabAnimation = grabAnimations;

            gameObject.SetActive(true);
        }

        public void UnMount() {
            OnMount = false;

            owner.FreezeWalkAnimations = false;

            // Offset is cleared directly here, because deactivating the object below stops Update
            // from doing it.
            animationLayers.Offset = Vector2.zero;

            owner.moveSpeedMultipliers.Remove(moveSpeed);

            animationLayers.rotateChestDirection = false;
            animationLayers.grabAnimation = false;

            owner.rotateChestDirection = false;

            owner.FreezeJumpAnimation = false;

            gameObject.SetActive(false);
        }

        
    }
}
