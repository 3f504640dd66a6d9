/*
 * Runs a simple 2D creature or villager. Each frame, Update asks the top action of a state stack
 * (AIFSM) to set a target velocity, eases the rigidbody toward it and picks a walk or idle
 * animation for the facing direction. States switch through SetAIState: being hit moves to Chase,
 * losing the target returns to Wander, and SetTarget starts Pathing, which falls back to Still on
 * arrival. Damage applies knockback and may call Die, which fades the NPC, drops loot and destroys
 * the object. Interacting opens dialogue using a key shared by all NPCs.
 */
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;

namespace Wish {
    public class NPC : Entity, IDamageReceiver, IInteractable {
        [SerializeField] protected float _health = 100;
        
        [Header("Drops")]
        [SerializeField] private RandomArray _drops;
        
        [Header("Wander Settings")]
        [SerializeField] private float _wanderSmoothness = 8f;
		/// <summary>
		/// Fraction of the noise range that causes movement: with 0.5, an axis moves only when its
		/// noise value exceeds 0.5 in magnitude.
		/// </summary>
		[SerializeField] private float _wanderAmount = 0.5f;
		[SerializeField] private float _wanderMovementSpeed = 1f;

		[Header("Chase Settings")]
		[SerializeField] private float _chaseMoveSpeed = 2f;

		public Direction facingDirection = Direction.South;

        /// <summary>
        /// Stack of state actions; only the top entry runs each frame.
        /// </summary>
        protected FSM AIFSM;

        private Vector2 _targetVelocity;
        private Rigidbody2D _rigidBody;
        private BoolTimer _hurtTimer;
        private AnimationHandler _animationHandler;
        private AIState _aiState;

        private bool _dead;

        private bool _targetInRange;
        private Transform _target;
        private Vector2 _targetLocation;
        /// <summary>
        /// Invoked once when Pathing arrives, then cleared.
        /// </summary>
        public UnityAction OnDestinationReached;

        [Header("Dialogue Settings")]
        [SerializeField] protected DialogueType _dialogueType = DialogueType.Portrait;
		[SerializeField] protected List<string> _dialogueText = new List<string>();
        [SerializeField] protected Sprite _dialogueBox;
		[SerializeField, ShowIf("_dialogueType", DialogueType.Portrait)] protected Sprite _portrait;
		[SerializeField, ShowIf("_dialogueType", DialogueType.Bust)] protected Sprite _bust;
                
        protected int _dialogueIndex = 0;
        /// <summary>
        /// Static, so every NPC shares one table that maps a dialogue key to its lines and optional
        /// buttons; the default entry has no buttons.
        /// </summary>
        private static Dictionary<string, (List<string> dialogue, List<(string buttonText, UnityAction<UnityEngine.EventSystems.BaseEventData> action)> actions)> _dialogueTree = new Dictionary<string, (List<string> dialogue, List<(string buttonText, UnityAction<UnityEngine.EventSystems.BaseEventData> action)> actions)>() {
            {"default", (new List<string>() {
                    "Whatever you're wishing for, I'm sure you'll find it here."
                }, null)
            }
        };
        /// <summary>
        /// Also static, so changing it changes what every NPC says next.
        /// </summary>
        protected static string _currentDialogueKey = "default";
        
        public float Health => _health;
        public bool Hurt => _hurtTimer.Value;
        
        protected override void Awake() {
            base.Awake();
			_rigidBody = GetComponent<Rigidbody2D>();
			_animationHandler = GetComponent<AnimationHandler>();
			// The timer stays true for the hurt window set in ReceiveDamage and is read through
			// the Hurt property.
			_hurtTimer = gameObject.AddComponent<BoolTimer>().Constructor(false);

            AIFSM = new FSM();
			AIFSM.Push(AIState.Still, Still);
            _aiState = AIState.Still;
        }

        protected virtual void Update()
        {
            if (_dead) {
                // Dead NPCs are held in place, and their AI and animation choice are skipped while
                // the death animation plays.
                _rigidBody.velocity = Vector2.zero;
                return;
            }
            // Scales the vertical component left from the last frame by √2 before the AI runs;
            // Still, Wander, Death and the moving branches of Chase and Pathing then assign it
            // afresh.
            _targetVelocity.y *= Mathf.Sqrt(2);
            HandleAI();
            // While hurt the blend rate is lower, so the knockback set in ReceiveDamage fades more
            // slowly: at 60 fps about 13% of the gap closes per frame instead of about 17%.
            if (Hurt){
                _rigidBody.velocity = Vector2.Lerp(_rigidBody.velocity, _targetVelocity, Time.deltaTime * 8);
            } else {
                _rigidBody.velocity = Vector2.Lerp(_rigidBody.velocity, _targetVelocity, Time.deltaTime * 10);
            }

            float speed = _targetVelocity.sqrMagnitude;

            // A threshold of 0.01 on the squared speed means a real speed of 0.1. The checks run
            // in order, so horizontal movement wins on diagonals: a velocity of (1, 1) ends facing
            // East.
            if (_targetVelocity.sqrMagnitude > 0.01f) {
                if (_targetVelocity.y is > 0.01f) facingDirection = Direction.North;
                if (_targetVelocity.y is < -0.01f) facingDirection = Direction.South;
                if (_targetVelocity.x is > 0.01f) facingDirection = Direction.East;
                if (_targetVelocity.x is < -0.01f) facingDirection = Direction.West;
            }
            
            switch (facingDirection) {
                case Direction.North:
                    _animationHandler.SetAnimation((speed > 0.01f) ? "WalkNorth" : "IdleNorth");
                    break;
                case Direction.South:
                    _animationHandler.SetAnimation((speed > 0.01f) ? "WalkSouth" : "IdleSouth");
                    break;
                case Direction.East:
                    _animationHandler.SetAnimation((speed > 0.01f) ? "WalkEast" : "IdleEast");
                    break;
                case Direction.West:
                    _animationHandler.SetAnimation((speed > 0.01f) ? "WalkWest" : "IdleWest");
                    break;
            }
        }
        
        public DamageHit ReceiveDamage(DamageInfo damageInfo)
        {
            // Enemy-typed damage is ignored and reported as a miss.
            if (damageInfo.damageType == DamageType.Enemy) {
                return new DamageHit(){hit = false, damageTaken = 0};
            }
            _target = damageInfo.sender;
            _health -= damageInfo.damage;
            // Knockback pushes away from the hit point at 8 times the knockBack factor.
            _rigidBody.velocity = (transform.position - damageInfo.hitPoint).normalized * 8f * damageInfo.knockBack;
            // Positive x velocity selects HurtWest, otherwise HurtEast.
            string dir = _rigidBody.velocity.x > 0.0f ? "HurtWest" : "HurtEast";
			_animationHandler.SetAnimation(dir);
			_hurtTimer.UpdateValue(0.35f);

			FloatingTextManager.Instance.SpawnFloatingDamageText((int)damageInfo.damage, damageInfo.hitPoint + Vector3.up * 2.0f, damageInfo.damageType);
            
            // The sender, stored above, becomes the chase target.
            SetAIState(AIState.Chase);
            
            if (_health <= 0) {
                Die();
            }

            return new DamageHit(){hit = true, damageTaken = damageInfo.damage};
        }
        
        protected virtual void SetAIState(AIState state) {
            // Each case rebuilds the stack only when the state actually changes, so repeating the
            // current state keeps its entry; values with no case, such as Death, only update
            // _aiState.
            if (_dead) return;
            switch (state) {
                case AIState.Wander:
                    if (_aiState != AIState.Wander) {
						AIFSM.Clear();
						AIFSM.Push(AIState.Wander, Wander);
                    }
                    break;
                case AIState.Chase:
					if (_aiState != AIState.Chase) {
						AIFSM.Clear();
						AIFSM.Push(AIState.Chase, Chase);
					}
                    break;
                case AIState.Still:
                    if (_aiState != AIState.Still) {
						AIFSM.Clear();
						AIFSM.Push(AIState.Still, Still);
					}
                    break;
                case AIState.Pathing:
                    if (_aiState != AIState.Pathing) {
                        AIFSM.Clear();
						AIFSM.Push(AIState.Pathing, Pathing);
					}
                    break;
            }
            _aiState = state;
        }
        
        protected virtual void Die()
        {
            _dead = true;
            // The fade and the destruction are both timed from the length of the Death clip, and
            // the particles fire halfway through it.
            float deathTime = _animationHandler.Duration("Death");
            Color c = Color.white;
            DOTween.ToAlpha(() => c, x => {
                graphics.GetComponent<SpriteRenderer>().material.SetColor("_Tint", x);
            }, 0, deathTime).SetEase(Ease.InQuad);
            Invoke(nameof(Particles), deathTime / 2);
            // Every child except the graphics object is switched off.
            foreach (Transform trans in transform) {
                if (trans != graphics) {
                    trans.gameObject.SetActive(false);
                }
            }
            // Disables the other components but leaves this one and the animation handler running,
            // so the death animation can play.
            foreach (Behaviour b in GetComponents<Behaviour>()) {
                if (b != _animationHandler && b != this) {
                    b.enabled = false;
                }
            }
            // One random item stack from the drop table is spawned at the NPC's position.
            if (_drops.Length > 0) {
                Pickup.Spawn(transform.position.x, transform.position.y, _drops.RandomItem(out int count).id, count, 1);
            }
            _animationHandler.SetAnimation("Death");
            Destroy(gameObject, deathTime);
            // Pushed on top without clearing, and not through SetAIState, which ignores calls once
            // _dead is set.
            AIFSM.Push(AIState.Death, Death);
        }
        
        public void SetTarget(Vector2 targetLocation)
        {
            // If the NPC is already Pathing, only the location changes and the current state entry
            // keeps running.
            _targetLocation = targetLocation;
            SetAIState(AIState.Pathing);
        }

        private void Particles() {
            ParticleManager.Instance.InstantiateParticle(ParticleManager.Instance.expParticle, transform.position).GetComponentInChildren<particleAttractorLinear>().target = Player.Instance.Graphics;
        }

        protected virtual void Death() {
            _targetVelocity = Vector2.zero;
        }
        
        protected virtual void Wander()
        {
            // Each axis samples Perlin noise along time, offset by the instance ID so that NPCs
            // wander differently, and maps it to [-1, 1]; movement is either full speed in the
            // noise's sign or none. The y axis uses a second offset so it does not mirror x.
            float xPerlin = Mathf.PerlinNoise(Time.timeSinceLevelLoad / _wanderSmoothness, gameObject.GetInstanceID()) * 2.0f - 1.0f;
            if (Mathf.Abs(xPerlin) > (1f - _wanderAmount))
            {
                float sign = Mathf.Sign(xPerlin);
                _targetVelocity.x = _wanderMovementSpeed * sign;
            }
            else {
                _targetVelocity.x = 0;
            }

            float yPerlin = Mathf.PerlinNoise(Time.timeSinceLevelLoad / _wanderSmoothness, gameObject.GetInstanceID() + 15.24f) * 2.0f - 1.0f;
            if (Mathf.Abs(yPerlin) > (1f - _wanderAmount)) {
                float sign = Mathf.Sign(yPerlin);
                _targetVelocity.y = _wanderMovementSpeed * sign;
            }
            else {
                _targetVelocity.y = 0;
            }

            if (_targetInRange) SetAIState(AIState.Chase);
        }

        protected virtual void Chase()
        {
            if (_target) {
                // Gives up only after more than 3 seconds in Chase with the target out of range;
                // otherwise it heads for the target and stops within a squared distance of 0.75,
                // about 0.87 units.
                if (!_targetInRange && (AIFSM.timeInState > 3f)) {
                    _target = null;
                    SetAIState(AIState.Wander);
                }
                else {
                    Vector2 direction = _target.position - transform.position;
                    _targetVelocity = direction.sqrMagnitude < 0.75f ? Vector2.zero : direction.normalized * _chaseMoveSpeed;
                }
            }
            else {
                SetAIState(AIState.Wander);
            }
        }

        protected virtual void Still() {
            _targetVelocity = Vector2.zero;
        }

        protected virtual void Pathing() {
            Vector2 dPos = (_targetLocation - new Vector2(transform.position.x, transform.position.y));
            // Moves until within 1 unit of the target location.
            if (dPos.sqrMagnitude > 1f) {
                _targetVelocity = dPos.normalized * _chaseMoveSpeed;
            } else {
                OnDestinationReached?.Invoke();
                // Cleared right after invoking, so a handler assigned inside the callback is
                // dropped, and a SetTarget made inside it is overridden to Still by the next line.
                OnDestinationReached = null;
                SetAIState(AIState.Still);
            }
        }


        protected virtual void HandleAI()
        {
	        if (AIFSM.Peek() != null) {
                AIFSM.Peek().action.Invoke();
            }

            // Accumulates time spent in the current state; Chase reads it for its 3 second
            // timeout.
            AIFSM.timeInState += Time.deltaTime;
		}
        
        public void Interact(int interactType) {
            DialogueController.Instance.SetDialogueBustVisuals(_bust, name);
            // Passes false so the current dialogue is not cancelled first.
            Talk(_currentDialogueKey, false);
            Player.Instance.Pause();
        }
        public void EndInteract(int interactType) {
            DialogueController.Instance.CancelDialogue();
        }
        public static void Talk(string key, bool cancelDialogue = true) {
            if (cancelDialogue) DialogueController.Instance.CancelDialogue(false, null, true);
        }
        public void Target() {}
        public void UnTarget() {}
        public Transform Transform => transform;
		
		/// <summary>
		/// Builds a new info object on each access, offering one "Talk" option at the NPC's
		/// position.
		/// </summary>
		public InteractionInfo InteractionPoint => new InteractionInfo() { transform = transform, interactionPoint = transform.position, interactionText = new List<string>(){"Talk"} };

		public Vector3 HitPosition => transform.position;
	}
}
