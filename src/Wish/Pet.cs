/*
 * Runs a pet NPC that either follows its owner or wanders around a home point, and that the player
 * can pet, leash, unleash or pick up. The Initialize overloads pick the mode by whether an owner
 * is set. Follow and Wander then pass control back and forth by distance: Follow hands over to
 * Wander within 2.25 units, and Wander returns to Follow beyond 3 units. Interact and PickupPet
 * replace this object by spawning a new pet through PetManager or the item's spawn use, copying
 * position, scene and sprite flip onto it. Mouse handlers block the Use2 button while the cursor
 * is over a nearby pet.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
    public class Pet : AI, IInteractable, IInitializeOnSceneLoad
    {
        [Header("Pet Settings")]
        public PetItem petItem;
        public ItemData petItemData;
        /// <summary>
        /// When true, Wander can stop the pet and show animation 1 based on noise, and in follow
        /// mode after it has rested 1.75 seconds.
        /// </summary>
        public bool flyer = false;
        /// <summary>
        /// Chooses between following the owner and free wandering; both Initialize overloads set it
        /// from whether an owner exists.
        /// </summary>
        public bool followPlayer = true;

        /// <summary>
        /// Time.time when Follow last handed over to Wander; the flyer's resting animation counts
        /// from it.
        /// </summary>
        protected float time;
        /// <summary>
        /// The player this pet follows; when it is set to someone other than the local player,
        /// PickupPet does nothing.
        /// </summary>
        protected Player owner;

        /// <summary>
        /// Cleared by PlayerPet and set again by pettingTween 120 seconds later.
        /// </summary>
        private bool canPet = true;

        public static UnityAction<PetPositionData, AnimalEventType> onPetEvent;

        public void SetPetItem(PetItem petItem)
        {
            this.petItem = petItem;
            Debug.Log("Set pet item to " + petItem.petData.id);
        }

        public void SendPetEvent(AnimalEventType eventType)
        {
        }

        /// <summary>
        /// Delayed call that sets canPet back to true after a petting.
        /// </summary>
        private Tween pettingTween = null;

        /// <summary>
        /// Uses the owner already stored, so it must be assigned first. With an owner the pet is
        /// pulled near them, follows their transform and records the active scene name; without one
        /// it wanders.
        /// </summary>
        public void Initialize()
        {
            followPlayer = owner != null;
            if (followPlayer)
            {
                ResetPetPosition();
                _followTarget = owner.transform;
                SetAIState(AIState.Follow);
                Scene = ScenePortalManager.ActiveSceneName;
            }
            else
            {
                SetAIState(AIState.Wander);
            }
        }

        /// <summary>
        /// A null player returns early with followPlayer false and no other change; otherwise the
        /// player is stored as owner and the pet starts following them.
        /// </summary>
        public void Initialize(Player player, Vector2? position)
        {
            followPlayer = player != null;
            if (player == null)
            {
                return;
            }

            owner = player;
            if (followPlayer)
            {
                ResetPetPosition();
                _followTarget = owner.transform;
                SetAIState(AIState.Follow);
            }
            else
            {
                SetAIState(AIState.Wander);
            }
        }

        /// <summary>
        /// An explicit position always wins. Otherwise the pet moves to 0.75 units below the owner
        /// only when it is more than 5 units from that spot: at 6 units it snaps there, at 3 units
        /// it stays.
        /// </summary>
        private void ResetPetPosition(Vector2? position = null)
        {
            if (position != null)
            {
                transform.position = (Vector3)position;
                return;
            }
            
            var petTargetPosition = owner.transform.position + new Vector3(0, -0.75f);
            if ((transform.position-petTargetPosition).magnitude > 5f)
            {
                transform.position = petTargetPosition;
            }
        }

        public int Order => 100;

        public override void Follow()
        {
            // Animation 2 is the state PlayerPet sets, so a pet being petted stands still instead
            // of following.
            if (animation == 2)
            {
                Still();
                return;
            }

            if (!_followTarget)
            {
                Still();
                return;
            }

            animation = 0;
            
            Vector2 direction = _followTarget.position - transform.position;
            float mag = direction.magnitude;

            // More than 14 units behind, the pet is moved near the owner through ResetPetPosition
            // instead of running.
            if (mag > 14)
            {
                ResetPetPosition();
                return;
            }

            // Move faster the further they are away.
            float speed = Mathf.Lerp(0.75f, Mathf.Max(1, 20), (mag - 2.25f) / (4f));
            
            // In the speed line above, Lerp clamps its factor to 0..1 and Mathf.Max(1, 20) is 20.
            // Speed therefore runs from 0.75 at 2.25 units to 20 at 6.25 units or more; at 4.25
            // units the factor is 0.5 and the speed is 0.75 + 0.5 × 19.25 = 10.375.
            if (mag > 2.25f)
            {
                targetVelocity = direction.normalized * speed;
            }
            else
            {
                // Within 2.25 units the pet stops following. Wander only switches back to Follow
                // beyond 3 units, so the gap keeps the state from flipping every frame near one
                // threshold.
                time = Time.time;
                SetAIState(AIState.Wander);
            }
        }

        protected override void Wander()
        {
            // In follow mode Wander only idles: it keeps the pet still and watches the distance to
            // the target.
            if (followPlayer)
            {
                if (animation != 2)
                {
                    // Flyers switch to animation 1 once 1.75 seconds have passed since Follow
                    // handed over; other pets use 0.
                    animation = flyer && Time.time - time > 1.75f ? 1 : 0;
                }

                if (_followTarget)
                {
                    if (((Vector2)(_followTarget.position-transform.position)).magnitude > 3f)
                    {
                        SetAIState(AIState.Follow);
                        return;
                    }
                }

                targetVelocity = Vector2.zero;
                return;
            }
            
            if (animation != 2)
            {
                // Free wander: animation 1 stops the pet, an extra idle animation may start at
                // random, and new movement is picked only once one second has passed since
                // _startTime.
                _canMove = true;

                if (animation == 1)
                {
                    _rigidBody.velocity = Vector2.zero;
                    targetVelocity = Vector2.zero;
                }
                // The chance per call is 0.1 × fixedDeltaTime; with a 0.02 second step that is
                // 0.002 per call, about 0.1 per second if called each fixed step.
                if (animation == 0 && _extraAnimation && Random.value < 0.1f * Time.fixedDeltaTime)
                {
                    SetAnimationState(1);
                    _rigidBody.velocity = Vector2.zero;
                    targetVelocity = Vector2.zero;
                    return;
                }
                
                if (Time.time > _startTime + 1)
                {
                    Vector2 rigidBodyPos = new Vector3(_rigidBody.position.x, _rigidBody.position.y);
                    // A flyer whose noise sample, read at a sixth of the usual rate, falls below
                    // 0.45 stops and shows animation 1 instead of moving.
                    if (flyer && Noise.GetNoise(Time.timeSinceLevelLoad / _wanderSmoothness / 6f, _randomID / 2.33f, 0) < 0.45f)
                    {
                        targetVelocity = Vector2.zero;
                        animation = 1;
                    }
                    else
                    {
                        if (flyer)
                        {
                            animation = 0;
                        }
                        
                        // Noise keyed by time and _randomID gives each pet its own smooth drift; ×
                        // 2 − 1 recentres it, so a sample of 0.5 gives no horizontal push.
                        float wanderX = Noise.GetNoise(Time.timeSinceLevelLoad / _wanderSmoothness, _randomID, 0) * 2 - 1;
                        
                        if (Player.Instance.IsFishing)
                        {
                            //Stand near player
                            float xOffset = (Player.Instance.transform.position - transform.position).x;
                            // While the player fishes, the offset toward them is added: a player 5
                            // units to the right adds 1, pulling the pet their way.
                            wanderX += xOffset / 5f;
                        }
                        
                        // A direction is dropped when the pet is already beyond _wanderBounds from
                        // _homePosition on that side, or when collision avoidance is on and a thin
                        // box just past the collider edge hits the npcWander layers. Since &&
                        // binds tighter than ||, the cast only runs with avoidance on.
                        if (wanderX > 0) //RIGHT
                        {
                            if (_rigidBody.position.x - _homePosition.x > _wanderBounds || _avoidCollisionOnWander && Utilities.BoxCast(rigidBodyPos + _collider.offset + new Vector2(_collider.size.x * 0.5f + 0.0625f, 0), new Vector2(Constants.TWO_PIXEL_WIDTH, _collider.size.y), 0, new Vector2(1, 0), 0.16666667f, SingletonBehaviour<Prefabs>.Instance.npcWander)) {
                                wanderX = 0;
                            }
                        }
                        else if (wanderX < 0) //LEFT
                        {
                            if (_rigidBody.position.x - _homePosition.x < -_wanderBounds || _avoidCollisionOnWander && Utilities.BoxCast(rigidBodyPos + _collider.offset - new Vector2(_collider.size.x * 0.5f + 0.0625f, 0), new Vector2(Constants.TWO_PIXEL_WIDTH, _collider.size.y), 0, new Vector2(-1, 0), 0.16666667f, SingletonBehaviour<Prefabs>.Instance.npcWander)) {
                                wanderX = 0;
                            }
                        }

                        // Same noise with a different third coordinate, so vertical drift does not
                        // mirror horizontal drift.
                        float wanderY = Noise.GetNoise(Time.timeSinceLevelLoad / _wanderSmoothness, _randomID, 15.35f) * 2 - 1;
                        
                        if (Player.Instance.IsFishing)
                        {
                            //Stand near player
                            float yOffset = (Player.Instance.transform.position - transform.position).y;
                            wanderY += yOffset / 5f;
                        }
                        
                        if (wanderY > 0) //UP
                        {
                            if (_rigidBody.position.y - _homePosition.y > _wanderBounds || _avoidCollisionOnWander && Utilities.BoxCast(rigidBodyPos + _collider.offset + new Vector2(0, _collider.size.y * 0.5f + 0.0625f), new Vector2(_collider.size.x, Constants.TWO_PIXEL_WIDTH), 0, new Vector2(0, 1), 0.16666667f, SingletonBehaviour<Prefabs>.Instance.npcWander)) {
                                wanderY = 0;
                            }
                        }
                        else if (wanderY < 0) //DOWN
                        {
                            if (_rigidBody.position.y - _homePosition.y < -_wanderBounds || _avoidCollisionOnWander && Utilities.BoxCast(rigidBodyPos + _collider.offset - new Vector2(0, _collider.size.y * 0.5f + 0.0625f), new Vector2(_collider.size.x, Constants.TWO_PIXEL_WIDTH), 0, new Vector2(0, -1), 1, SingletonBehaviour<Prefabs>.Instance.npcWander)) {
                                wanderY = 0;
                            }
                        }

                        // Without diagonal movement only the stronger axis moves. For example,
                        // wanderX 0.8 and wanderY −0.3 with _wanderAmount 0.3 give a threshold of
                        // 0.7, so the pet moves right at _wanderMovementSpeed and stays still
                        // vertically.
                        if (!diagonal)
                        {
                            if (Mathf.Abs(wanderY) > Mathf.Abs(wanderX))
                            {
                                targetVelocity.x = 0;
                                if (Mathf.Abs(wanderY) > 1 - _wanderAmount)
                                {
                                    float sign = Mathf.Sign(wanderY);
                                    targetVelocity.y = _wanderMovementSpeed * sign;
                                }
                                else
                                {
                                    targetVelocity.y = 0;
                                }
                            }
                            else
                            {
                                targetVelocity.y = 0;
                                if (Mathf.Abs(wanderX) > 1 - _wanderAmount)
                                {
                                    float sign = Mathf.Sign(wanderX);
                                    targetVelocity.x = _wanderMovementSpeed * sign;
                                }
                                else
                                {
                                    targetVelocity.x = 0;
                                }
                            }
                        }
                        else
                        {
                            // Diagonal pets test each axis on its own against the same 1 −
                            // _wanderAmount threshold, so both axes can move at once, each at full
                            // speed.
                            if (Mathf.Abs(wanderY) > 1 - _wanderAmount)
                            {
                                float sign = Mathf.Sign(wanderY);
                                targetVelocity.y = _wanderMovementSpeed * sign;
                            }
                            else
                            {
                                targetVelocity.y = 0;
                            }

                            if (Mathf.Abs(wanderX) > 1 - _wanderAmount)
                            {
                                float sign = Mathf.Sign(wanderX);
                                targetVelocity.x = _wanderMovementSpeed * sign;
                            }
                            else
                            {
                                targetVelocity.x = 0;
                            }
                        }
                    }

                    // Ramps _moveSpeedMultiplier from 0 to 1 over one second with a cubic ease-in
                    // so the chase starts slowly, plays the aggro sound and switches to Chase.
                    if (_targetInRange && Time.time > _startTime + 1)
                    {
                        DOVirtual.Float(0f, 1f, 1f, value => { _moveSpeedMultiplier = value; }) .SetEase(Ease.InCubic);
                        AudioManager.Instance.PlayOneShot(Prefabs.Instance.aggroSound, transform.position, 0.25f, 0.1f);
                        SetAIState(AIState.Chase);
                    }
                }
            }
        }
        /// <summary>
        /// Only interact type 0 does anything. With the leash held, the pet is swapped between
        /// following and staying. A following pet in a farm or house scene is replaced by a new
        /// non-following copy. A non-following pet is deleted and respawned as the player's
        /// follower. Both paths copy position, scene and flip. Without the leash the pet is petted,
        /// unless the player is already petting or the pet is in animation 2.
        /// </summary>
        public void Interact(int interactType)
        {
            if (interactType == 0)
            {
                if (PlayerHasLeash())
                {
                    if (followPlayer)
                    {
                        if (PetInCorrectScene)
                        {
                            // Calls PetManager.SpawnPet with "none" first; the stay-behind copy is
                            // then spawned from the item's PetSpawnItem use with follow set to
                            // false.
                            SingletonBehaviour<PetManager>.Instance.SpawnPet("none", Player.Instance, petItem);
                            
                            // The position is written into petData before it is passed on, so the
                            // spawned copy starts from it.
                            petItem.petData.x = transform.position.x;
                            petItem.petData.y = transform.position.y;
                        
                            Vector2 position = transform.position;
                            bool flip = GetComponentInChildren<MeshGenerator>().flip;
                            var pet =  ((PetSpawnItem) ItemDatabase.GetItemData(petItem.id).useItem).SpawnPet(petItem.petData, false);
                            
                            pet.transform.position = position;
                            pet.Scene = ScenePortalManager.ActiveSceneName;
                            pet.petItem.petData.scene = ScenePortalManager.ActiveSceneIndex;
                            pet.GetComponentInChildren<MeshGenerator>().flip = flip;
                            pet.GetComponentInChildren<MeshGenerator>().GenerateMesh();
                        }
                    }
                    else
                    {
                        if (petItem == null)
                        {
                            return;
                        }
                        
                        petItem.petData.x = transform.position.x;
                        petItem.petData.y = transform.position.y;
                        
                        Vector2 position = transform.position;
                        bool flip = GetComponentInChildren<MeshGenerator>().flip;
                        // This object is deleted before the follower is spawned, so the position
                        // and flip needed afterwards are read first.
                        SingletonBehaviour<NPCManager>.Instance.DeletePet(this);
                        var pet = SingletonBehaviour<PetManager>.Instance.SpawnPet(Player.Instance, petItem);
                        pet.transform.position = position;
                        pet.Scene = ScenePortalManager.ActiveSceneName;
                        pet.petItem.petData.scene = ScenePortalManager.ActiveSceneIndex;
                        pet.GetComponentInChildren<MeshGenerator>().flip = flip;
                        pet.GetComponentInChildren<MeshGenerator>().GenerateMesh();
                    }
                }
                else
                {
                    if (!Player.Instance.Petting)
                    {
                        if (animation != 2)
                        {
                            PlayerPet();
                        }
                    }
                }
            }
        }

        #region Petting
        /// <summary>
        /// Starts the player's petting action, sets animation state 2 and turns the pet toward the
        /// player. Diagonal pets may face any way; others face east or west by the horizontal
        /// difference, with zero counting as west.
        /// </summary>
        private void PlayerPet()
        {
            Player.Instance.Pet();
            SetAnimationState(2, 2f);
            Emote(true, 0f);
            canPet = false;

            pettingTween = DOVirtual.DelayedCall(120f, () => { canPet = true;}, false);
            
            float xDif = Player.Instance.GraphicsPosition.x - graphics.position.x;
            float yDif = Player.Instance.GraphicsPosition.y - graphics.position.y;

            if (diagonal)
            {
                UpdateFacingDirection(new Vector2(xDif, yDif));
            }
            else
            {
                FacingDirection = xDif > 0 ? Direction.East : Direction.West;
            }
        }
        #endregion

        /// <summary>
        /// True only on farm or house maps; null scene settings give false.
        /// </summary>
        private static bool PetInCorrectScene => SceneSettingsManager.Instance.GetCurrentSceneSettings?.mapType == MapType.Farm ||
                                          SceneSettingsManager.Instance.GetCurrentSceneSettings?.mapType == MapType.House;

        /// <summary>
        /// Does nothing when there is no item or the pet belongs to another player. Otherwise it
        /// returns the item to the inventory and deletes the pet. If it was the player's current
        /// pet, a "none" pet with PetItem(-1) is spawned in its place.
        /// </summary>
        public void PickupPet()
        {
            if (petItem == null || owner && owner != Player.Instance)
            {
                return;
            }
                            
            Player.Instance.Inventory.AddItem(petItem, 1, 0, true);
            SingletonBehaviour<NPCManager>.Instance.DeletePet(this);
            if (Player.Instance.PlayerPet == this)
            {
                SingletonBehaviour<PetManager>.Instance.SpawnPet("none", Player.Instance, new PetItem(-1));
            }
        }

        #region Interaction
        public void EndInteract(int interactType){}
        public void Target(){}
        public void UnTarget(){}
        public Transform Transform => transform;
        /// <summary>
        /// The point is offset from the graphics, with the last term moving it 1/√2 up in y and
        /// back in z. Interaction needs the pet active, an item present and a farm or house scene.
        /// </summary>
        public InteractionInfo InteractionPoint => new InteractionInfo()
        {
            transform = transform,
            interactionPoint = graphics.position + new Vector3(0.5625f, -0.005f, -0.005f) + new Vector3(0,Constants.ONE_OVER_SQRT_TWO,-Constants.ONE_OVER_SQRT_TWO),
            interactionText = new List<string>(){PetInteractionText()},
            canInteract = Active && petItem != null && PetInCorrectScene
        };

        /// <summary>
        /// Checks run in order: leash actions first, then feeding, then petting; "Unleash" only
        /// shows for a following pet owned by the local player.
        /// </summary>
        private string PetInteractionText()
        {
            if (PlayerHasLeash())
            {
                if (followPlayer && owner == Player.Instance)
                {
                    return "Unleash " + GetName();
                }

                return "Leash " + GetName();
            }
            
            if (AnimalReadyToFeed(out var foodItem))
            {
                return "Feed " + GetName();
            }
            
            return "Pet " + GetName();
        }
        
        /// <summary>
        /// True when the player holds item 13200, the pet has data, and the player has no pet or
        /// has this one.
        /// </summary>
        private bool PlayerHasLeash() => Player.Instance.CurrentItem.ID() == 13200 &&
                petItem?.petData != null && 
                (Player.Instance.PlayerPet == null ||
                 Player.Instance.PlayerPet == this);

        private string GetName()
        {
            if (!petItemData)
            {
                return petItemData.name;
            }
            return SingletonBehaviour<PetManager>.Instance.GetPetName(petItemData.id);
        }

        /// <summary>
        /// Hands back the held food item when the pet's hunger is below 5: a hunger of 4 qualifies,
        /// 5 does not.
        /// </summary>
        private bool AnimalReadyToFeed(out FoodItem foodItem)
        {
            if (Player.Instance.CurrentItem is FoodItem && petItem != null && petItem.petData != null && petItem.petData.hunger < 5)
            {
                foodItem = Player.Instance.CurrentItem as FoodItem;
                return true;
            }
            foodItem = null;
            return false;
        }
        #endregion

        #region Interface Overrides
        /// <summary>
        /// Within 4 units and with the inventory closed, Use2 is disabled under the "pet" key and a
        /// right click picks the pet up. Otherwise the cursor is reset and the button is re-enabled
        /// after 0.5 seconds of unscaled time.
        /// </summary>
        protected virtual void OnMouseOver()
        {
            if ((Player.Instance.transform.position - transform.position).magnitude < 4 && !UIHandler.InventoryOpen)
            {
                PlayerInput.AddDisableButton("pet", Button.Use2);
                MouseVisualManager.Instance.SetUse();
                if (Input.GetMouseButtonDown(1))
                {
                    PickupPet();
                }
            }
            else
            {
                MouseVisualManager.Instance.SetDefault();
                DOVirtual.DelayedCall(0.5f, () => PlayerInput.RemoveDisableButton("pet", Button.Use2), true);
            }
        }

        /// <summary>
        /// The same delayed re-enable runs on exit and on disable, so Use2 does not stay blocked
        /// under the "pet" key.
        /// </summary>
        protected virtual void OnMouseExit()
        {
            DOVirtual.DelayedCall(0.5f, () => PlayerInput.RemoveDisableButton("pet", Button.Use2), true);
            MouseVisualManager.Instance.SetDefault();
        }
        
        protected void OnDisable()
        {
            DOVirtual.DelayedCall(0.5f, () => PlayerInput.RemoveDisableButton("pet", Button.Use2), true);
            MouseVisualManager.Instance.SetDefault();
        }
        #endregion
    }
}
