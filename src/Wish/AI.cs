/*
 * Drives a 2D Unity character's movement and animation through a stack of AI states, each mapped
 * to its own action method. Each FixedUpdate checks player presence, activity and scene. It then
 * runs the top state's action through HandleAI to produce targetVelocity, eases the Rigidbody2D
 * velocity toward it and feeds the Animator. SetTarget and the FullPathRoutine coroutine drive the
 * Pathing state by chaining onDestinationReached callbacks from one waypoint to the next. Timed
 * animations push a Still state and pop it after the clip's duration using DOTween delayed calls.
 * Die moves to the Death state, fades the graphics, disables other behaviours, spawns drops and
 * destroys the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Wish
{
	public class AI : Entity
	{
		[SerializeField] protected bool _useMeshForHeight = true;

		[SerializeField][Header("Wander Settings")]
		protected bool _canMove = true;

		[SerializeField][ShowIf(nameof(_canMove))]
		public float _moveSpeedMultiplier = 1f;

		[SerializeField][ShowIf(nameof(_canMove))]
		protected float _wanderSmoothness = 8f;

		[SerializeField][ShowIf(nameof(_canMove))]
		protected float _wanderAmount = 0.5f;

		[ShowIf(nameof(_canMove))][SerializeField]
		protected float _wanderMovementSpeed = 1f;

		[SerializeField] [ShowIf(nameof(_canMove))]
		protected float _chaseMoveSpeed = 2f;

		[SerializeField] [ShowIf(nameof(_canMove))]
		public float _pathMoveSpeed = 4f;

		[ShowIf(nameof(_canMove))]
		[SerializeField]
		protected float _wanderBounds = 8f;

		[ShowIf(nameof(_canMove))]
		[SerializeField]
		protected bool _avoidCollisionOnWander = true;

		[SerializeField]
		[ShowIf(nameof(_canMove))]
		protected float _fishingBias = 0f;
		
		[SerializeField]
		[ShowIf(nameof(_canMove))]
		protected bool attackPlayerOnly = false;

		[SerializeField]
		[ShowIf(nameof(_canMove))]
		protected bool canChangeDirection = true;

		[SerializeField]
		[ShowIf(nameof(_canMove))]
		protected List<PathDescription> _paths = new List<PathDescription>();

		[SerializeField]
		protected bool despawnOffScene = false;

		[FormerlySerializedAs("_followGround")]
		[SerializeField]
		public bool followGround = true;

		[Header("Drops")]
		[SerializeField]
		protected List<RandomArray> _drops;

		[Header("Animation Settings")]
		public bool diagonal;

		[SerializeField]
		protected Direction _facingDirection = Direction.South;

		/// <summary>
		/// Remembers the last vertical heading; in diagonal mode it decides which pair of Direction
		/// values a horizontal heading maps to.
		/// </summary>
		protected Direction _northSouthFacingDirection = Direction.South;

		[SerializeField]
		protected AnimationClip _extraAnimation;

		[SerializeField]
		protected AnimationClip _deathAnimation;

		/// <summary>
		/// Invoked and then cleared by Pathing on arrival, so each subscription fires once;
		/// FullPathRoutine and the speed overload of SetTarget subscribe to it.
		/// </summary>
		public UnityAction onDestinationReached;

		public UnityAction onFinishedPath;

		/// <summary>
		/// Stack of state descriptions; HandleAI runs the action of the top entry each fixed step
		/// and adds to timeInState.
		/// </summary>
		protected FSM AIFSM;
		[HideInInspector]
		public Vector2 targetVelocity;

		/// <summary>
		/// Only when true does FixedUpdate run HandleAI and HandleAnimations recompute the facing;
		/// otherwise targetVelocity is left as it is.
		/// </summary>
		public bool IsOwner { get; set; } = true;
		public bool Active { get; set; } = true;

		protected Rigidbody2D _rigidBody;
		protected BoolTimer _hurtTimer;
		protected AggroRange _aggroRange;
		protected Animator _animator;

		protected AIState _aiState;
		protected BoxCollider2D _collider;
		protected bool _dead;
		/// <summary>
		/// Set by aggro events or SetChaseTarget. Wander switches to Chase while it is true, and
		/// Chase gives up once it is false and more than 3 seconds have passed.
		/// </summary>
		protected bool _targetInRange;

		protected Dictionary<AIState, UnityAction> _aiActions = new Dictionary<AIState, UnityAction>();

		protected Transform _chaseTarget;
		protected Transform _followTarget;
		protected Vector2 _homePosition;
		/// <summary>
		/// Random value in 0–5 per instance, used as a second noise coordinate and as a tiny
		/// graphics offset so instances differ.
		/// </summary>
		protected float _randomID;
		[HideInInspector]
		public int animation;

		protected Vector2 _pathingLocation;
		/// <summary>
		/// Current pathing speed; SetTarget eases it from 0.02 up to _pathMoveSpeed.
		/// </summary>
		protected float _interpolatedPathSpeed;
		/// <summary>
		/// Wander waits one second after Awake before it moves or starts a chase.
		/// </summary>
		protected float _startTime;
		protected MeshGenerator _meshGenerator;

		public bool flying = false;
		public bool freezeMovementAnimation = false;

		public UnityAction<ushort> onSetID;
		public UnityAction onDisable;
		public static UnityAction<ushort, AI> onAIInitialized;
		private float total = 0;
		private float count = 0;
		
		#region Public Getters

		public bool CanMove
		{
			get { return _canMove; }
			set { _canMove = value; }
		}

		public AIState AIState
		{
			get { return _aiState; }
		}

		public bool Hurt
		{
			get { return _hurtTimer.Value; }
		}

		public bool OverrideFacingDirection { get; set; }
		/// <summary>
		/// When not blank, non-NPC AIs act only while this matches the active scene name;
		/// FullPathRoutine sets it from waypoint scene strings.
		/// </summary>
		public string Scene { get; set; } = "";

		public ushort ID { get; set; }

		public Direction FacingDirection
		{
			get => _facingDirection;
			set => _facingDirection = value;
		}

		/// <summary>
		/// With a mesh, takes the top-left y of the first square and divides it by 24, the pixel
		/// steps per unit; without a mesh it returns 3.
		/// </summary>
		public float Height
		{
			get
			{
				if (!_meshGenerator)
				{
					return 3f;
				}

				return _meshGenerator.Squares[0].TopLeft.y / 24f;
			}
		}

		#endregion


		/// <summary>
		/// Stores the id first so onSetID listeners can read ID.
		/// </summary>
		public void SetID(ushort id)
		{
			ID = id;
			onSetID?.Invoke(id);
		}

		/// <summary>
		/// Unlike SetAnimationState, starts no timer and pushes no Still state, so the animation
		/// and override stay until other code changes them.
		/// </summary>
		public void SetAnimationStatePermanent(int animationState, Direction direction)
		{
			OverrideFacingDirection = true;
			_facingDirection = direction;

			animation = animationState;
		}

		/// <summary>
		/// Pushing Still makes the state action zero the movement. After clip.Duration the callback
		/// resets animation to 0, clears the override and pops Still. The pop only happens if Still
		/// is still the current state, so a state set meanwhile survives.
		/// </summary>
		public void SetAnimationState(int animationState, Direction direction, AnimationClip clip, UnityAction onComplete = null)
		{
			OverrideFacingDirection = true;
			_facingDirection = direction;

			animation = animationState;
			PushAIState(AIState.Still);

			DOVirtual.DelayedCall(clip.Duration, (() =>
			{
				OverrideFacingDirection = false;
				animation = 0;

				PopAIState(AIState.Still);

				onComplete?.Invoke();
			}));
		}

		/// <summary>
		/// Same as SetAnimationState, but restores the animation value captured before the change
		/// instead of 0.
		/// </summary>
		public void SetAnimationStateAndBackToPreviousAnimation(int animationState, Direction direction, AnimationClip clip, UnityAction onComplete = null)
		{
			int prevAnimationState = animation;

			OverrideFacingDirection = true;
			_facingDirection = direction;

			animation = animationState;
			PushAIState(AIState.Still);

			DOVirtual.DelayedCall(clip.Duration, (() =>
			{
				OverrideFacingDirection = false;
				animation = prevAnimationState;

				PopAIState(AIState.Still);

				onComplete?.Invoke();
			}));
		}

		/// <summary>
		/// Uses the first tester entry matching both the state and the direction, where Any means
		/// the current facing. If there is no tester or no match, nothing runs and onComplete is
		/// never called.
		/// </summary>
		public void SetAnimationStateFromTester(int animationState, Direction direction = Direction.Any, UnityAction onComplete = null)
		{
			AIAnimationTester aiAnimationTester = GetComponent<AIAnimationTester>();
			if (!aiAnimationTester)
			{
				return;
			}

			AnimationTest animationTest = null;

			foreach (AnimationTest test in aiAnimationTester.animations)
			{
				if (test.animationState == animationState)
				{
					if (test.direction == (direction == Direction.Any ? _facingDirection : direction))
					{
						animationTest = test;
						break;
					}
				}
			}

			animationTest?.Test(onComplete);
		}

		/// <summary>
		/// RegisterAIActions must run before SetAIState, because SetAIState ignores states missing
		/// from _aiActions.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			_rigidBody = GetComponent<Rigidbody2D>();
			_animator = GetComponentInChildren<Animator>();
			_aggroRange = GetComponentInChildren<AggroRange>();
			_collider = GetComponent<BoxCollider2D>();

			SetHomePosition();
			_randomID = Random.Range(0f, 5f);
			// Each instance gets a small distinct offset; for example, _randomID 2 shifts the
			// graphics by -0.002 on y and z.
			graphics.transform.localPosition = new Vector3(0f, -_randomID * 0.001f, -_randomID * 0.001f);
			RegisterAIActions();
			_meshGenerator = GetComponentInChildren<MeshGenerator>();
			_hurtTimer = gameObject.AddComponent<BoolTimer>().Constructor(false);
			_startTime = Time.time;
			AIFSM = new FSM();
			SetAIState(_canMove ? AIState.Wander : AIState.Still);

			if (_aggroRange)
			{
				// Replaces the chase target with the new generator unless attackPlayerOnly
				// excludes it.
				_aggroRange.OnAggroStart += (aggroGenerator =>
				{
					if(!attackPlayerOnly || aggroGenerator == (IAggroGenerator)Player.Instance)
					{
						_chaseTarget = aggroGenerator.Transform;
						_targetInRange = true;
					}
				});
				_aggroRange.OnAggroEnd += (aggroGenerator =>
				{
					// Checks Equals(null) as well so destroyed Unity objects count as gone. Only
					// the current target leaving clears the in-range flag; _chaseTarget is kept so
					// Chase can run its 3-second grace period.
					if(aggroGenerator != null && !aggroGenerator.Equals(null) && aggroGenerator.Transform != null && aggroGenerator.Transform == _chaseTarget)
					{
						_targetInRange = false;
					}
				});
			}
		}

		public void SetHomePosition()
		{
			_homePosition = transform.position;
		}

		/// <summary>
		/// Bypasses the aggro range and attackPlayerOnly; Wander switches to Chase on its next step
		/// once its first second has passed.
		/// </summary>
		public void SetChaseTarget(Transform target)
		{
			_chaseTarget = target;
			_targetInRange = true;
		}

		public void MakeGraphicsPixelPerfect()
		{
			if (!graphics)
			{
				return;
			}

			// Snaps to the pixel grid: 24 steps per unit on x, and on y
			// 16.970562 steps per unit with its reciprocal as the step.
			float x = Mathf.RoundToInt(transform.position.x * 24f) * Constants.ONE_OVER_24;
			// Example on x: 1.03 × 24 = 24.72, which rounds to 25 and gives 25/24 ≈ 1.0417. The
			// per-instance offset is added back after snapping.
			float y = Mathf.RoundToInt(transform.position.y * Constants.SQRT_TWO_DIVIDED_24) * Constants.ONE_OVER_SQRT_TWO_DIVIDED_24;

			graphics.transform.position = new Vector3(x, y, transform.position.z);
			graphics.transform.localPosition += new Vector3(0f, -_randomID * 0.001f, -_randomID * 0.001f);
		}

		protected virtual void FixedUpdate()
		{
			if (!Player.Instance)
			{
				return;
			}

			// && binds tighter than ||, so inactive AIs always halt and hide, while NPCAI is
			// exempt only from the scene check.
			if (!Active || this is not NPCAI && !Scene.IsNullOrWhitespace() && !Scene.Equals(ScenePortalManager.ActiveSceneName))
			{
				targetVelocity = Vector2.zero;
				_rigidBody.velocity = Vector2.zero;
				Graphics.gameObject.SetActive(false);
				return;
			}

			if (_canMove)
			{
				if(this is not NPCAI)
					Graphics.gameObject.SetActive(true);
				
				// Reads as _dead || (transitioning && (Pet or Animal)), so pets and animals freeze
				// during scene transitions.
				if (_dead || GameManager.SceneTransitioning && this is global::Wish.Pet or Animal)
				{
					targetVelocity = Vector2.zero;
					_rigidBody.velocity = Vector2.zero;
					return;
				}

				if (IsOwner)
				{
					HandleAI();
					if (!flying)
						targetVelocity.y *= GameManager.Instance.Normal(transform.position).z;
				}

				// Vertical speed is boosted by 1.3. Hurt AIs move at 35% speed with a lerp rate of
				// 8 instead of 11; with a 0.02 s step, the healthy rate closes 22% of the gap per
				// step.
				if (animation == 0 || animation == 1 || animation == 5)
				{
					_rigidBody.velocity = Hurt
						? Vector2.Lerp(_rigidBody.velocity, new Vector2(targetVelocity.x, targetVelocity.y * 1.3f) * _moveSpeedMultiplier * 0.35f, Time.fixedDeltaTime * 8f)
						: Vector2.Lerp(_rigidBody.velocity, new Vector2(targetVelocity.x, targetVelocity.y * 1.3f) * _moveSpeedMultiplier, Time.fixedDeltaTime * 11f);
				}
				else //something else is happening
				{
					targetVelocity = Vector2.zero;
					_rigidBody.velocity = Vector2.zero;
				}

				if (followGround)
				{
					UpdateDepth();
				}
			}

			HandleAnimations();
		}

		/// <summary>
		/// Places the graphics at the ground depth minus 0.002 on z, then re-adds the per-instance
		/// offset.
		/// </summary>
		protected void UpdateDepth()
		{
			float normal = GameManager.Instance.Depth(transform.position);
			graphics.transform.position = new Vector3(transform.position.x, transform.position.y, normal - 0.002f);
			graphics.transform.localPosition += new Vector3(0f, -_randomID * 0.001f, -_randomID * 0.001f);
		}

		/// <summary>
		/// While chasing, the vector to the target sets the facing; otherwise targetVelocity does.
		/// x wins when |x|·2 &gt; |y|, so heading (1, 1.5) faces East. Headings of magnitude 0.01
		/// or less leave the facing unchanged.
		/// </summary>
		protected void UpdateFacingDirection()
		{
			Vector2 heading = _aiState == AIState.Chase && _chaseTarget //update facing direction by heading to target if chasing
				? new Vector2(_chaseTarget.position.x - transform.position.x, _chaseTarget.position.y - transform.position.y)
				: targetVelocity;

			if (OverrideFacingDirection || !(heading.magnitude > 0.01f))
			{
				return;
			}

			if (Mathf.Abs(heading.x) * 2 > Mathf.Abs(heading.y))
			{
				if (heading.x > 0.01f)
				{
					_facingDirection = Direction.East;
				}

				if (heading.x < -0.01f)
				{
					_facingDirection = Direction.West;
				}
			}
			else
			{
				if (heading.y > 0.01f)
				{
					_facingDirection = Direction.North;
					_northSouthFacingDirection = Direction.North;
				}

				if (heading.y < -0.01f)
				{
					_facingDirection = Direction.South;
					_northSouthFacingDirection = Direction.South;
				}
			}
		}

		/// <summary>
		/// Pet maps to Follow, not to the Pet method. Dictionary.Add throws on a duplicate key, so
		/// overrides must not add a state twice.
		/// </summary>
		protected virtual void RegisterAIActions()
		{
			_aiActions.Add(AIState.Wander, Wander);
			_aiActions.Add(AIState.Chase, Chase);
			_aiActions.Add(AIState.Death, Death);
			_aiActions.Add(AIState.Still, Still);
			_aiActions.Add(AIState.Pathing, Pathing);
			_aiActions.Add(AIState.Follow, Follow);
			_aiActions.Add(AIState.Pet, Follow);
		}

		/// <summary>
		/// Replaces the whole stack with one entry. Asking for the current state, an unregistered
		/// state, or any state after death changes nothing.
		/// </summary>
		public virtual void SetAIState(AIState state)
		{
			if (_dead)
			{
				return;
			}

			if (_aiState != state && _aiActions.ContainsKey(state))
			{
				AIFSM.Clear();
				AIFSM.Push(new AIStateDescription() {aiState = state, action = _aiActions[state]});
				_aiState = state;
			}
		}

		/// <summary>
		/// Stacks the state on top of the current one, even if it is already on top, so a later pop
		/// returns to the state beneath.
		/// </summary>
		protected virtual void PushAIState(AIState state)
		{
			if (_dead)
			{
				return;
			}

			if (_aiActions.ContainsKey(state))
			{
				AIFSM.Push(new AIStateDescription() {aiState = state, action = _aiActions[state]});
				_aiState = state;
			}
		}

		/// <summary>
		/// Pops only if the argument is the current state. An empty stack reports Still without
		/// pushing it, so HandleAI then runs no action.
		/// </summary>
		protected virtual void PopAIState(AIState state)
		{
			if (_dead)
			{
				return;
			}

			if (_aiState == state)
			{
				AIFSM.Pop();

				if(AIFSM.Peek() != null)
				{
					_aiState = AIFSM.Peek().aiState;
				} else
				{
					_aiState = AIState.Still;
				}
				
				
			}
		}

		/// <summary>
		/// SetAIState runs before _dead is set, because SetAIState does nothing once the AI is
		/// dead.
		/// </summary>
		protected virtual void Die(bool fromLocalPlayer = true)
		{
			if (_dead)
			{
				return;
			}

			SetAIState(AIState.Death);
			_dead = true;
			if (_meshGenerator)
			{
				_meshGenerator.shader = Resources.Load<Material>("Materials/MainMaterial_Fade");
				_meshGenerator.GenerateMesh();
			}
			
			// Uses the death clip length when present, otherwise 0.65 seconds.
			float deathTime = _deathAnimation? _deathAnimation.Duration : .65f;

			Color col = Color.white;
			// Alpha fades to 0 over deathTime. The +1 z sink starts at 65% and takes the last 35%;
			// with deathTime 1 it runs from 0.65 s to 1 s.
			DOTween.ToAlpha(() => col, x => graphics.GetComponent<Renderer>().material.SetColor("_Color", x), 0f, deathTime).SetEase(Ease.InQuad).SetUpdate(UpdateType.Late);
			graphics.DOMoveZ(1f, deathTime*0.35f).SetRelative().SetEase(Ease.InCubic).SetDelay(deathTime*0.65f);

			foreach (Transform child in this.transform)
			{
				if (child != graphics)
				{
					child.gameObject.SetActive(false);
				}
			}

			// Every Behaviour on this object except the animator and this AI is disabled.
			Behaviour[] components = GetComponents<Behaviour>();
			foreach (Behaviour behaviour in components)
			{
				if (behaviour != _animator && behaviour != this)
				{
					behaviour.enabled = false;
				}
			}

			// Drops spawn only for a local-player kill. Each non-empty RandomArray yields at most
			// one item, and one specific item has a 15% chance to double when the profession node
			// is unlocked.
			if (fromLocalPlayer)
			{
				foreach (RandomArray d in _drops)
				{
					if (d.Length > 0)
					{
						int amt;
						ItemData drop = d.RandomItem(out amt);
						if (drop != null)
						{
							if (drop.id == 60000 && SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Professions[ProfessionType.Combat].GetNode("Combat4b"))
							{
								if (Utilities.Chance(0.15f))
								{
									amt = amt * 2;
								}
							}

							Pickup.Spawn(transform.position.x, transform.position.y, transform.position.z, drop.id, amt, false, 0.4f, Pickup.BounceAnimation.Normal, 0.3f);
						}
					}
				}
			}

			// FixedUpdate returns before HandleAnimations once _dead is set, so the death
			// animation value is pushed to the Animator here.
			SetAnimationState(4);
			_animator?.SetInteger("Animation", animation);
			Destroy(gameObject, deathTime);
		}

		protected virtual void Death()
		{
			targetVelocity = Vector2.zero;
		}

		protected virtual void Still()
		{
			_rigidBody.velocity = Vector2.zero;
			targetVelocity = Vector2.zero;
		}

		/// <summary>
		/// Animation 1 holds still. In state 0 with an extra clip, the per-step chance
		/// 0.1·fixedDeltaTime (0.002 at 0.02 s) triggers the clip about once every 10 seconds on
		/// average.
		/// </summary>
		protected virtual void Wander()
		{
			_canMove = true;

			if (animation == 1)
			{
				_rigidBody.velocity = Vector2.zero;
				targetVelocity = Vector2.zero;
			}
			else if (animation == 0 && _extraAnimation && Random.value < 0.1f * Time.fixedDeltaTime)
			{
				SetAnimationState(1);
				_rigidBody.velocity = Vector2.zero;
				targetVelocity = Vector2.zero;
			}
			else if (Time.time > _startTime + 1f)
			{
				Vector2 loc = new Vector3(_rigidBody.position.x, _rigidBody.position.y);
				// Dividing time by _wanderSmoothness slows the noise, and _randomID gives each
				// instance its own curve; *2 - 1 centres the value on zero.
				float horizontal = (Noise.GetNoise(Time.timeSinceLevelLoad / _wanderSmoothness, _randomID) * 2f - 1f);
				if (Player.Instance.IsFishing)
				{
					// Leans toward a fishing player: a player 5 units to the right adds 1.
					horizontal += (Player.Instance.transform.position - transform.position).x / 5f;
				}
				// Positive x is cancelled past the bound or when a two-pixel-wide box just beyond
				// the right edge, cast 1/6 unit, hits the npcWander mask; the other three
				// directions use mirrored probes.
				if (horizontal > 0f && (_rigidBody.position.x - _homePosition.x > _wanderBounds ||
				                         (_avoidCollisionOnWander && Utilities.BoxCast(loc + _collider.offset + new Vector2(_collider.size.x * 0.5f + 0.0625f, 0f),
					                         new Vector2(Constants.TWO_PIXEL_WIDTH, _collider.size.y), 0f, Vector2.right, 0.16666667f, (int)SingletonBehaviour<Prefabs>.Instance.npcWander)
				                          )))
					horizontal = 0;

				if (horizontal < 0f && (_rigidBody.position.x - _homePosition.x < -_wanderBounds
										|| (_avoidCollisionOnWander && Utilities.BoxCast(loc + _collider.offset - new Vector2(_collider.size.x * 0.5f + 0.0625f, 0f),
											new Vector2(Constants.TWO_PIXEL_WIDTH, _collider.size.y), 0f, Vector2.left, 0.16666667f, (int)SingletonBehaviour<Prefabs>.Instance.npcWander)))) 
					horizontal = 0;
				
				float vertical = (Noise.GetNoise(Time.timeSinceLevelLoad / _wanderSmoothness, _randomID, 15.35f) * 2f - 1f);

				if (Player.Instance.IsFishing)
				{
					vertical += (Player.Instance.transform.position - transform.position).y / 5f;
				}

				if (vertical > 0f && ((_rigidBody.position.y - _homePosition.y > _wanderBounds) ||
						(_avoidCollisionOnWander && Utilities.BoxCast(loc + _collider.offset + new Vector2(0f, _collider.size.y * 0.5f + 0.0625f),
							new Vector2(_collider.size.x, Constants.TWO_PIXEL_WIDTH), 0f, Vector2.up, 0.16666667f, (int)SingletonBehaviour<Prefabs>.Instance.npcWander)
				)))
					vertical = 0;

				if (vertical < 0f && ((_rigidBody.position.y - _homePosition.y) < -_wanderBounds ||
							(_avoidCollisionOnWander && Utilities.BoxCast(loc + _collider.offset - new Vector2(0f, _collider.size.y * 0.5f + 0.0625f),
								new Vector2(_collider.size.x, Constants.TWO_PIXEL_WIDTH), 0f, Vector2.down, 1f, (int)SingletonBehaviour<Prefabs>.Instance.npcWander)
					)))
					vertical = 0;

				// Without diagonal, only the stronger axis can move. With _wanderAmount 0.5, a
				// vertical of 0.7 gives ±_wanderMovementSpeed, while 0.3 gives 0.
				if (!diagonal)
				{
					if (Mathf.Abs(vertical) > Mathf.Abs(horizontal))
					{
						targetVelocity.x = 0f;
						if (Mathf.Abs(vertical) > 1f - _wanderAmount)
						{
							float sign = Mathf.Sign(vertical);
							targetVelocity.y = _wanderMovementSpeed * sign;
						}
						else
						{
							targetVelocity.y = 0f;
						}
					}
					else
					{
						targetVelocity.y = 0f;
						if (Mathf.Abs(horizontal) > 1f - _wanderAmount)
						{
							float sign = Mathf.Sign(horizontal);
							targetVelocity.x = _wanderMovementSpeed * sign;
						}
						else
						{
							targetVelocity.x = 0f;
						}
					}
				}
				else
				{
					if (Mathf.Abs(vertical) > 1f - _wanderAmount)
					{
						float sign = Mathf.Sign(vertical);
						targetVelocity.y = _wanderMovementSpeed * sign;
					}
					else
					{
						targetVelocity.y = 0f;
					}

					if (Mathf.Abs(horizontal) > 1f - _wanderAmount)
					{
						float sign = Mathf.Sign(horizontal);
						targetVelocity.x = _wanderMovementSpeed * sign;
					}
					else
					{
						targetVelocity.x = 0f;
					}
				}
			}

			// Runs after the velocity step, even while an animation holds the AI still. It ramps
			// _moveSpeedMultiplier from 0 to 1 over a second, plays the aggro sound and switches
			// to Chase.
			if (_targetInRange && Time.time > _startTime + 1f)
			{
				DOVirtual.Float(0f, 1f, 1f, value => _moveSpeedMultiplier = value)
					.SetEase(Ease.InCubic);
				AudioManager.Instance.PlayOneShot(SingletonBehaviour<Prefabs>.Instance.aggroSound, transform.position, 0.25f, 0.1f);
				SetAIState(AIState.Chase);
			}
		}

		/// <summary>
		/// Stops within √0.35 ≈ 0.59 units of the target. Losing the target object, or being out of
		/// range with AIFSM.timeInState above 3, returns the AI to Wander.
		/// </summary>
		protected virtual void Chase()
		{
			_canMove = true;
			if (_chaseTarget)
			{
				if (!_targetInRange && AIFSM.timeInState > 3f)
				{
					_chaseTarget = null;
					SetAIState(AIState.Wander);
					return;
				}
        
				var diff = (Vector2)_chaseTarget.position - (Vector2)this.transform.position; 
				targetVelocity = diff.sqrMagnitude < 0.35f ? Vector2.zero : diff.normalized * _chaseMoveSpeed;
			}
			else
			{
				SetAIState(AIState.Wander);
			}
		}

		/// <summary>
		/// Reads _aggroRange.Target directly, so it needs an aggro range with a current target.
		/// </summary>
		protected virtual void Hit()
		{
			Vector2 target = _aggroRange.Target.Transform.position - transform.position;
			targetVelocity = target.normalized * _chaseMoveSpeed;
		}

		/// <summary>
		/// Time accrues even when the stack is empty.
		/// </summary>
		protected virtual void HandleAI()
		{
			if (AIFSM.Peek() != null)
			{
				AIFSM.Peek().action.Invoke();
			}

			AIFSM.timeInState += Time.fixedDeltaTime;
		}

		/// <summary>
		/// When the AI cannot move, only Animation and Direction are sent. Movers also send Speed,
		/// which is 0 when freezeMovementAnimation is set.
		/// </summary>
		protected virtual void HandleAnimations()
		{
			if (!_animator)
			{
				return;
			}

			if (!_canMove)
			{
				_animator.SetInteger("Animation", animation);
				_animator.SetInteger("Direction", (int)_facingDirection);
			}
			else
			{
				_animator.SetFloat("Speed", freezeMovementAnimation ? 0f : targetVelocity.magnitude);
				_animator.SetInteger("Animation", animation);

				if (!canChangeDirection)
				{
					return;
				}
				
				if (IsOwner)
				{
					if (diagonal)
					{
						// A diagonal AI that has nearly stopped while holding a chase target turns
						// to face that target.
						if (targetVelocity.magnitude < 0.025f && _chaseTarget)
						{
							UpdateFacingDirection(_chaseTarget.position - transform.position);
						}
						else
						{
							UpdateFacingDirection(targetVelocity);
						}
						
					}
					else
					{
						UpdateFacingDirection();
					}
				}

				_animator.SetInteger("Direction", (int)_facingDirection);
			}
		}

		/// <summary>
		/// In diagonal mode the four Direction values stand for quadrants: up-right is North,
		/// up-left South, down-right East and down-left West. A purely horizontal heading keeps the
		/// last vertical half.
		/// </summary>
		protected void UpdateFacingDirection(Vector2 direction)
		{
			if (diagonal)
			{
				if (direction.y > 0.01)
				{
					_northSouthFacingDirection = Direction.North;
				}
	
				if (direction.y < -0.01)
				{
					_northSouthFacingDirection = Direction.South;
				}

				if (_northSouthFacingDirection == Direction.North)
				{
					if (direction.x > 0.01)
					{
						_facingDirection = Direction.North;
					}
			
					if (direction.x < -0.01)
					{
						_facingDirection = Direction.South;
					}
				}
				else
				{
					if (direction.x > 0.01)
					{
						_facingDirection = Direction.East;
					}
			
					if (direction.x < -0.01)
					{
						_facingDirection = Direction.West;
					}
				}
			}
			else
			{
				if (Mathf.Abs(direction.x) * 2f > Mathf.Abs(direction.y))
				{
					if (direction.x > 0.01)
					{
						_facingDirection = Direction.East;
					}

					if (direction.x < -0.01)
					{
						_facingDirection = Direction.West;
					}
				}
				else 
				{
					if (direction.y > 0.01)
					{
						_facingDirection = Direction.North;
						_northSouthFacingDirection = Direction.North;
					}

					if (direction.y < -0.01)
					{
						_facingDirection = Direction.South;
						_northSouthFacingDirection = Direction.South;
					}
				}
			}
		}

		/// <summary>
		/// Speed is scaled by daySpeed/60, so a daySpeed of 60 gives the full interpolated speed.
		/// Within 0.1 units (squared 0.01) it snaps, stops, becomes Still and fires
		/// onDestinationReached once, then starts any queued path if none is running.
		/// </summary>
		public virtual void Pathing()
		{
			Vector2 direction = _pathingLocation - new Vector2(transform.position.x, transform.position.y);
			targetVelocity = direction.normalized * _interpolatedPathSpeed;
			if (direction.sqrMagnitude > 0.01f)
			{
				targetVelocity = direction.normalized * _interpolatedPathSpeed * PlaySettingsManager.PlaySettings.daySpeed / 60f;
			}
			else
			{
				transform.position = new Vector3(_pathingLocation.x, _pathingLocation.y, transform.position.z);
				_rigidBody.velocity = Vector2.zero;
				targetVelocity = Vector2.zero;
				SetAIState(AIState.Still);
				onDestinationReached?.Invoke();
				onDestinationReached = null;

				if (currentpath == null && queuedPath != null)
				{
					SetFullPath(queuedPath, onFinishedQueuedPath);
				}
			}
		}

		/// <summary>
		/// Holds still within 2 units of the target, otherwise moves toward it at a fixed speed of
		/// 5.
		/// </summary>
		public virtual void Follow()
		{
			if (_followTarget)
			{
				Vector2 toTarget = (Vector2)_followTarget.position - (Vector2)transform.position;
				targetVelocity = toTarget.magnitude < 2f ? Vector2.zero : toTarget.normalized * 5f;
			}
			else
			{
				Still();
			}
		}
		
		public virtual void Pet()
		{
			targetVelocity = Vector2.zero;
		}

		/// <summary>
		/// With smoothness 0 the full speed applies at once. If the AI is already Pathing,
		/// SetAIState changes nothing and only the destination moves.
		/// </summary>
		public void SetTarget(Vector2 targetLocation, float smoothness = .5f)
		{
			if (smoothness > 0)
			{
				DOVirtual.Float(0.02f, _pathMoveSpeed, smoothness, value => _interpolatedPathSpeed = value);
			}
			else
			{
				_interpolatedPathSpeed = _pathMoveSpeed;
			}

			_pathingLocation = targetLocation;
			Vector2 direction = _pathingLocation - new Vector2(transform.position.x, transform.position.y);
			if (direction.sqrMagnitude > 0.01f)
			{
				targetVelocity = direction.normalized * _interpolatedPathSpeed;
			}

			SetAIState(AIState.Pathing);
		}

		/// <summary>
		/// Restores the previous _pathMoveSpeed when the destination is reached, since Pathing
		/// fires onDestinationReached then.
		/// </summary>
		public void SetTarget(Vector2 targetLocation, float smoothness, float moveSpeed)
		{
			float oldSpeed = _pathMoveSpeed;
			_pathMoveSpeed = moveSpeed;
			onDestinationReached += (() => _pathMoveSpeed = oldSpeed);
			SetTarget(targetLocation, smoothness);
		}

		/// <summary>
		/// Out-of-range indices are ignored.
		/// </summary>
		public void SetPath(int to)
		{
			if (to >= _paths.Count || to < 0)
			{
				return;
			}

			SetTarget(_paths[to].location);
		}

		/// <summary>
		/// Teleports to the from waypoint, then runs a two-point full path.
		/// </summary>
		[Button]
		public void SetPath(int from, int to, UnityAction onDestinationReached = null)
		{
			if (to >= _paths.Count || to < 0)
			{
				return;
			}

			if(from >= _paths.Count || from < 0)
			{
				return;
			}

			transform.position = _paths[from].location;
			SetFullPath(new List<PathDescription>() { _paths[from], _paths[to] }, onDestinationReached);
		}

		protected Coroutine _fullPathRoutine;
		protected List<PathDescription> queuedPath;
		protected UnityAction onFinishedQueuedPath;
		/// <summary>
		/// Stops any running path coroutine so only one drives the AI at a time.
		/// </summary>
		public virtual void SetFullPath(List<PathDescription> path, UnityAction onComplete, float secondsIntoPath = 0f)
		{
			if (_fullPathRoutine != null)
			{
				StopCoroutine(_fullPathRoutine);
			}
			_fullPathRoutine = StartCoroutine(FullPathRoutine(path, onComplete, secondsIntoPath));
		}

		public void CancelPath()
		{
			if (_fullPathRoutine != null)
			{
				StopCoroutine(_fullPathRoutine);
			}

			SetAIState(AIState.Still);
		}

		[Button]
		public void SetFullPath()
		{
			SetFullPath(_paths, null);
		}

		public void SetFullPath(List<PathDescription> path)
		{
			SetFullPath(path, null);
		}

		public void SetFullPath(UnityAction onComplete)
		{
			SetFullPath(_paths, onComplete, 0);
		}

		protected List<PathDescription> currentpath;
		/// <summary>
		/// currentpath stays set until the last waypoint is reached, which lets Pathing hold back
		/// queued paths.
		/// </summary>
		protected IEnumerator FullPathRoutine(List<PathDescription> path, UnityAction onComplete, float secondsIntoPath = 0f)
		{
			if (path.Count <= 0)
			{
				yield break;
			}

			currentpath = path;
			
			int pathToRecalculateDistanceIndex = 0;
			//test for recalculate seconds into path, find the correct path and recalculate the seconds into the path for the current path
			if (secondsIntoPath > 0f && path.Count >= 2)
			{
				float dist = 0f; //recalc seconds into path
				// Resume example: speed 4 for 2 s gives walkDist 8. With segments of 5 and 5, the
				// second segment reaches dist 10 > 8, so the AI is placed (8 - 10 + 5)/5 = 60%
				// along it. Lengths divide y by 1.3, and teleport segments count as 0.
				float walkDist = _pathMoveSpeed * secondsIntoPath;

				for (int i = 0; i < path.Count - 1; i++)
				{
					PathDescription prev = path[i];
					PathDescription next = path[i + 1];

					float length = 0f;
					if (path[i + 1].teleport)
					{
						length = 0f;
					}
					else
					{
						length = new Vector2(next.location.x - prev.location.x, (next.location.y - prev.location.y) / 1.3f).magnitude;
					}

					dist += length;
					
					pathToRecalculateDistanceIndex = i; //this is the path to recalculate time along
					if (walkDist < dist)
					{
						float linearInterp = (walkDist - dist + length) / (length);
						transform.position = Vector2.Lerp(path[i].location, path[i + 1].location, linearInterp);
						SetTarget(path[i + 1].location, 0f);
						if (!path[i].sceneToLoadString.IsNullOrWhitespace())
						{
							Scene = path[i].sceneToLoadString;
						}
						path[i].action?.Invoke();
						break;
					}

					// If walkDist passes the end, the AI jumps to the last waypoint and finishes
					// at once.
					if (i + 1 == path.Count - 1)
					{
						transform.position = path[path.Count - 1].location;
						if (!path[path.Count - 1].sceneToLoadString.IsNullOrWhitespace())
						{
							Scene = path[path.Count - 1].sceneToLoadString;
						}
						path[path.Count - 1].action?.Invoke();
						transform.position = new Vector3(path[path.Count - 1].location.x, path[path.Count - 1].location.y, transform.position.z);
						_rigidBody.velocity = Vector2.zero;
						targetVelocity = Vector2.zero;
						onComplete?.Invoke();
						onDestinationReached?.Invoke();
						onDestinationReached = null;
						SetAIState(AIState.Still);
						onFinishedPath?.Invoke();
						yield break;
					}
				}
			}
			else
			{
				SetTarget(path[0].location, 0f);
				if (!path[0].sceneToLoadString.IsNullOrWhitespace())
				{
					Scene = path[0].sceneToLoadString;
				}

				if (path[0].teleport)
				{
					transform.position = path[0].location;
				}
				path[0].action?.Invoke();
			}

			bool destinationReached = false;
			if(pathToRecalculateDistanceIndex < path.Count - 1)
			{
				for (int i = pathToRecalculateDistanceIndex; i < path.Count-1; i++)
				{
					int currentPathIndex = i;
					
					// Each handler flags arrival and runs the next entry's action. The coroutine
					// polls the flag every frame, then targets the next waypoint.
					onDestinationReached += () =>
					{
						destinationReached = true;
						path[currentPathIndex + 1].action?.Invoke();
					};

					while (!destinationReached)
					{
						yield return null;
					}

					SetTarget(path[currentPathIndex + 1].location, 0f);
					if (!path[currentPathIndex].sceneToLoadString.IsNullOrWhitespace())
					{
						Scene = path[currentPathIndex].sceneToLoadString;
					}

					if (path[currentPathIndex + 1].teleport)
					{
						transform.position = path[currentPathIndex + 1].location;
						if (!path[currentPathIndex + 1].sceneToLoadString.IsNullOrWhitespace())
						{
							Scene = path[currentPathIndex + 1].sceneToLoadString;
						}
					}

					// After the last target is set, completion is hooked to the final arrival and
					// the coroutine ends.
					if (currentPathIndex == path.Count - 2)
					{
						void OnReachedDestination()
						{
							onComplete?.Invoke();
							onFinishedPath?.Invoke();
							currentpath = null;
						}
						onDestinationReached += OnReachedDestination;
					}

					destinationReached = false;
				}
			}
			else
			{
				// A single-waypoint path completes on arrival at its only point.
				void OnReachedDestination()
				{
					onComplete?.Invoke();
					onFinishedPath?.Invoke();
					currentpath = null;
				}

				onDestinationReached += OnReachedDestination;
			}
		}

		[Button]
		public void SaveCurrentPathLocation()
		{
			_paths.Add(new PathDescription() {location = transform.position});
		}

		/// <summary>
		/// Adds a temporary collider on the first child only to read its size and offset. The root
		/// collider is 1/6 unit narrower with a fixed height, and its offset puts the bottom at the
		/// pivot.
		/// </summary>
		[ContextMenu("Setup AI Collider")]
		protected override void SetupCollider()
		{
			BoxCollider2D child = transform.GetChild(0).gameObject.AddComponent<BoxCollider2D>();

			BoxCollider2D newCollider = gameObject.AddComponent<BoxCollider2D>();
			newCollider.size = new Vector2(child.size.x - 0.16666667f, 0.47140452f);
			newCollider.offset = new Vector2(child.offset.x, newCollider.size.y / 2);
			newCollider.isTrigger = false;
			DestroyImmediate(child);
		}

		private void Particles()
		{
			// Spawns the particle at the AI and aims its attractor at the player's graphics.
			ParticleManager.Instance.InstantiateParticle(ParticleManager.Instance.expParticle, transform.position).GetComponentInChildren<particleAttractorLinear>().target = Player.Instance.Graphics;
		}

		/// <summary>
		/// Without an extra clip, nothing resets the value to 0.
		/// </summary>
		protected void SetAnimationState(int animationState)
		{
			animation = animationState;
			if (_extraAnimation)
			{
				DOVirtual.DelayedCall(_extraAnimation.Duration, (() =>
				{
					animation = 0;
				}));
			}
		}

		protected void SetAnimationState(int animationState, float duration)
		{
			animation = animationState;
			DOVirtual.DelayedCall(duration, (() =>
			{
				animation = 0;
			}));
		}

		/// <summary>
		/// The heart sits Height/√2 up and toward the camera on z and is destroyed after the heart
		/// animation's length; false does nothing.
		/// </summary>
		public virtual void Emote(bool heart, float yOffset = 0f)
		{
			if (heart)
			{
				Object.Destroy(Object.Instantiate(SingletonBehaviour<Prefabs>.Instance.Heart, graphics.transform.position + new Vector3(0, Height / Mathf.Sqrt(2) + yOffset, -Height / Mathf.Sqrt(2) - 0.25f - yOffset), Quaternion.identity, graphics), SingletonBehaviour<Prefabs>.Instance.HeartAnimation.Duration);
			}
		}

		public virtual void WeddingHeart()
		{
			// Spawns the heart at z = -Height·√2 - 0.25.
			ParticleManager.Instance.InstantiateAnimation(SingletonBehaviour<Prefabs>.Instance.WeddingHeart, new Vector3(0, 0, -Height * Mathf.Sqrt(2) - 0.25f)); 
		}
	}
}
