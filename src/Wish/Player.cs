/*
 * Drives one player character. On the owning copy, Update reads keys into input, runs a
 * hand-rolled jump arc, regenerates health and mana, tracks combat and moves the camera, while
 * FixedUpdate turns input into Rigidbody2D velocity; a remote copy skips both loops and changes
 * only through the public setters. A set of string keys pauses movement until the last key is
 * removed, and sleeping and petting each hold one. Held items and spells are child UseItem objects
 * rebuilt when they change, and each stat read adds equipment, skill and saved bonuses to the base
 * stats. Sleep runs RequestSleep, GoToSleep, OvernightRoutine and then FinishSleeping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using QFSW.QC;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace Wish
{
	/// <summary>
	/// The player character: the local owner reads input and moves, a remote copy only mirrors
	/// what the network sets. The owner is the singleton Instance.
	/// </summary>
	public class Player : Entity, IStatUser, IAggroGenerator
	{
		/// <summary>
		/// Set only by InitializeAsOwner, and cleared in OnDestroy only while it still points at
		/// this object.
		/// </summary>
		public static Player Instance { get; private set; }
		public static UnityAction OnPlayerInitializedAsOwner;
		public static Action OnObtainedWeapon;
		public static UnityAction OnEnterCombat;
		public static UnityAction OnExitCombat;
		public static Action<Vector2, byte[]> useEvent;
		public static Action<Vector2, byte[]> spell1Event;
		public static Action<Vector2, byte[]> spell2Event;
		public static Action onAirSkip;
		public static Action onCompleteSleep;
		public Action OnUnpausePlayer;
		public Action OnLand;
		public Action<int> onChangeMount;
		public Action<PetItem> onSetPet;
		/// <summary>
		/// SetUseItem raises this only when fromNetwork is false, so a change applied from the
		/// network is not sent back out.
		/// </summary>
		public Action<ushort> onSetUseItem;
		public Action<ushort> onSetSpell1;
		public Action<ushort> onSetSpell2;

		/// <summary>
		/// Base units per second, multiplied in CurrentSpeed by the Movespeed stat and by every
		/// entry in moveSpeedMultipliers.
		/// </summary>
		[SerializeField] private float _moveSpeed = 5f;
		/// <summary>
		/// Also sets the boost and dash distance of an air skip.
		/// </summary>
		[SerializeField] private float _jumpHeight = 1f;
		/// <summary>
		/// Units per second squared taken from _verticalSpeed each frame while airborne; it also
		/// fixes the jump's launch speed and duration.
		/// </summary>
		[SerializeField] private float _gravity = 30f;
		[SerializeField] private float _baseHealth = 100f;
		[SerializeField] private float _baseMana = 50f;
		/// <summary>
		/// Seconds without a Hit call before Update leaves combat.
		/// </summary>
		[SerializeField] private float _combatTime = 5f;
		[SerializeField] private GameObject _chatBubble;
		[SerializeField] private TMP_Text _chatBubbleTMP;

		private Rigidbody2D _rigidbody;
		private SkillStats _skillStats;
		/// <summary>
		/// Rest position of Graphics; UpdateJump adds _height to its y, so the body stays in the
		/// plane and only the sprite rises.
		/// </summary>
		private Vector3 _graphicsOrigin;
		private Vector3 _cameraOffset;
		/// <summary>
		/// A HashSet, so adding the same key twice still needs only one removal to unpause.
		/// </summary>
		private readonly HashSet<string> _pauseObjects = new HashSet<string>();
		/// <summary>
		/// Set for the menu preview: Update stops after the jump step and GetStat returns the raw
		/// stats.
		/// </summary>
		private bool _mainMenuPlayer;
		private float _height;
		private float _verticalSpeed;
		private bool _airSkipped;
		/// <summary>
		/// _jumpZoneStart, _jumpZoneSpot, _jumpTime and _jumpDuration let UpdateJump slide the
		/// player from the take-off point to a landing spot during the arc.
		/// </summary>
		private Vector2 _jumpZoneStart;
		private Transform _jumpZoneSpot;
		private float _jumpZoneZ;
		private float _jumpTime;
		private float _jumpDuration;
		private Coroutine _pathRoutine;
		private float _pathSpeed;
		/// <summary>
		/// Divisor for the orthographic size; a value of 3 leaves the base size unchanged.
		/// </summary>
		private float _zoom = 3f;
		private Vector3 _cameraResetFrom;
		private float _cameraResetDuration;
		private float _cameraResetTime;
		private float _lastCombatTime;
		private bool _inCombat;
		private Bed _bed;
		/// <summary>
		/// Stops PassOut from starting a second overnight routine while one is running.
		/// </summary>
		private bool _overnight;
		private PlayerMount _mount;
		private PlayerAnimation _playerAnimation;
		private Tween _emoteTween;
		private Tween _chatTween;

		public uint ID { get; set; }
		public bool IsOwner { get; private set; }

		public Inventory Inventory => PlayerInventory;
		public PlayerInventory PlayerInventory { get; private set; }
		public QuestList QuestList { get; private set; }
		public PlayerAnimationLayers AnimationLayers { get; private set; }
		public CameraController CameraController { get; private set; }
		public Camera Camera { get; private set; }
		public PlayerInteractions Interactions { get; private set; }
		public Stats Stats { get; private set; }
		public Pet PlayerPet { get; private set; }
		public Cart MineCart { get; set; }
		public UseItem UseItem { get; private set; }
		public UseItem Spell1 { get; private set; }
		public UseItem Spell2 { get; private set; }

		private Direction _facingDirection = Direction.South;
		public Direction facingDirection
		{
			get => _facingDirection;
			set
			{
				_facingDirection = value;
				// Only North and South are copied, so after facing East or West
				// northSouthFacingDirection still holds the last vertical facing.
				if (value == Direction.North || value == Direction.South)
					northSouthFacingDirection = value;
			}
		}
		public Direction northSouthFacingDirection { get; private set; } = Direction.South;
		public bool overrideFacingDirection { get; set; }
		public Vector2 input { get; set; }
		/// <summary>
		/// While a path runs, FixedUpdate is skipped and SetPosition zeroes the body's velocity, so
		/// the path speed along input is reported instead.
		/// </summary>
		public Vector2 Velocity => _pathRoutine != null ? input * _pathSpeed : _rigidbody ? _rigidbody.velocity : Vector2.zero;
		/// <summary>
		/// Floor rather than an int cast, so an x of -0.5 gives tile -1, not 0.
		/// </summary>
		public Vector2Int Position => new Vector2Int((int)Math.Floor(transform.position.x), (int)Math.Floor(transform.position.y));
		public Vector2 ExactPosition => transform.position;
		public Vector3 GraphicsPosition => Graphics ? Graphics.position : transform.position;
		public Vector2 ExactGraphicsPosition => GraphicsPosition;
		public bool Grounded { get; set; } = true;
		public float MoveSpeed => _moveSpeed;
		public List<FloatRef> moveSpeedMultipliers { get; } = new List<FloatRef>();
		public List<FloatRef> jumpMultipliers { get; } = new List<FloatRef>();
		public bool InJumpZone { get; set; }
		public bool FreezeWalkAnimations { get; set; }
		public bool FreezeJumpAnimation { get; set; }
		public bool rotateChestDirection { get; set; }
		public bool OverrideCameraZoomLevel { get; set; }
		public float CameraZoomLevel { get; set; } = 7.5f;
		public bool Invincible { get; set; }
		public bool Paused => _pauseObjects.Count > 0;

		public int Item { get; private set; }
		public int ItemIndex { get; private set; }
		public Item CurrentItem { get; private set; }
		public int Spell1Item { get; private set; }
		public int Spell2Item { get; private set; }
		public bool CanUseUseItem => IsOwner && !Paused && !Sleeping && UseItem;

		public float Health { get; private set; }
		public float MaxHealth => GetStat(StatType.Health);
		/// <summary>
		/// Returns 0 instead of dividing when MaxHealth is 0 or below.
		/// </summary>
		public float HealthPercentage => MaxHealth > 0 ? Health / MaxHealth : 0;
		public float Mana { get; private set; }
		public float MaxMana => GetStat(StatType.Mana);
		public float ManaPercentage => MaxMana > 0 ? Mana / MaxMana : 0;

		public float FarmingSkill => GetStat(StatType.FarmingSkill);
		public float FishingSkill => GetStat(StatType.FishingSkill);
		public float ExplorationSkill => GetStat(StatType.ExplorationSkill);
		public float WoodcuttingSkill => GetStat(StatType.ExplorationSkill);
		/// <summary>
		/// The cast truncates toward zero, so 2.9 becomes 2.
		/// </summary>
		public int SmithingSkill => (int)GetStat(StatType.SmithingSkill);

		public bool Sleeping { get; set; }
		/// <summary>
		/// Write-only; reads go through ReadyToSleep.
		/// </summary>
		public bool AbleToSleep { set => ReadyToSleep = value; }
		public bool ReadyToSleep { get; private set; }
		public bool CompleteOvernight { get; set; }
		public bool LeftBed { get; set; } = true;

		public byte emote { get; set; }
		public bool IsFishing => UseItem is FishingRod;
		public bool Petting { get; private set; }
		/// <summary>
		/// Unity's bool conversion makes a missing or destroyed mount count as not mounted.
		/// </summary>
		public bool Mounted => _mount && _mount.OnMount;
		public bool InMineCart => MineCart;
		public Transform Transform => transform;

		#region Life cycle

		/// <summary>
		/// Caches child components, including inactive ones, and sets the base stats. Health and
		/// Mana start at the base values; InitializeAsOwner refills them once the save and its
		/// bonuses are loaded.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			_rigidbody = GetComponent<Rigidbody2D>();
			_skillStats = GetComponentInChildren<SkillStats>(true);
			PlayerInventory = GetComponentInChildren<PlayerInventory>(true);
			QuestList = GetComponentInChildren<QuestList>(true);
			AnimationLayers = GetComponentInChildren<PlayerAnimationLayers>(true);
			CameraController = GetComponentInChildren<CameraController>(true);
			Camera = GetComponentInChildren<Camera>(true);
			Interactions = GetComponentInChildren<PlayerInteractions>(true);
			if (Graphics)
				_graphicsOrigin = Graphics.localPosition;
			// Taken before the player moves, so FollowCamera keeps the camera at its prefab
			// offset.
			if (CameraController)
				_cameraOffset = CameraController.transform.position - transform.position;
			if (_chatBubble)
				_chatBubble.SetActive(false);

			Stats = new Stats();
			Stats.Set(StatType.Health, _baseHealth);
			Stats.Set(StatType.Mana, _baseMana);
			Stats.Set(StatType.Movespeed, 1f);
			Stats.Set(StatType.AttackSpeed, 1f);
			Health = _baseHealth;
			Mana = _baseMana;
		}

		public void InitializeAsOwner(bool isServer)
		{
			Debug.Log("Initializing player as owner" + (isServer ? " (server)" : ""));
			Instance = this;
			IsOwner = true;
			// Keeps the owning player alive across scene loads.
			DontDestroyOnLoad(gameObject);

			// The owner-only parts of the prefab in a fixed order: UI first, the inventory after
			// Instance is set, the map last.
			IPlayerOwnerInitialized[] parts = GetComponentsInChildren<IPlayerOwnerInitialized>(true);
			foreach (var part in parts.OfType<UIHandler>()) part.Initialize();
			foreach (var part in parts.OfType<DialogueController>()) part.Initialize();
			foreach (var part in parts.OfType<PlayerInput>()) part.Initialize();
			foreach (var part in parts.OfType<PlayerInventory>()) part.Initialize();
			foreach (var part in parts.OfType<Map>()) part.Initialize();

			// Loaded after the owner parts are initialized and before CurrentCharacter is read
			// below.
			GameSave.Instance.LoadGame();
			CharacterData character = GameSave.CurrentCharacter;
			// The owner wears the saved character's look; remote copies get theirs by RPC.
			if (AnimationLayers && CharacterClothingStyles.Instance && character.StyleData.Count > 0)
			{
				AnimationLayers.race = character.race;
				CharacterClothingStyles.Instance.SetCharacterStyles(AnimationLayers, character);
			}
			// Each profession's level is recomputed from its stored experience.
			foreach (Profession profession in character.Professions.Values)
				profession.level = Profession.GetLevelFromExp(profession.experience);
			foreach (var eaten in character.foodStats)
			{
				if (ItemDatabase.ValidID(eaten.Key) && ItemDatabase.GetItemData(eaten.Key) is FoodData food)
					food.GetStatByNumberEaten();
			}

			// The refill comes after the load, so the maximums include inventory, skill and saved
			// bonuses.
			Health = MaxHealth;
			Mana = MaxMana;
			// Applied without easing, so the camera opens at the saved zoom.
			SetZoom(Settings.Zoom, false);
			OnPlayerInitializedAsOwner?.Invoke();
		}

		public void InitializeAsClient()
		{
			IsOwner = false;
			// A remote copy shows the character only: its camera and owner UI stay off.
			if (Camera)
				Camera.gameObject.SetActive(false);
			foreach (var part in GetComponentsInChildren<IPlayerOwnerInitialized>(true).OfType<MonoBehaviour>())
			{
				// A part on the root object is left active so that the player itself is not
				// switched off.
				if (part.gameObject != gameObject)
					part.gameObject.SetActive(false);
			}
		}

		public void InitializeAsMainMenuPlayer(CharacterData currentCharacter)
		{
			// The menu preview walks with the keys, but is not the game's singleton.
			_mainMenuPlayer = true;
			// IsOwner makes Update read the keys; _mainMenuPlayer then stops it before regen,
			// combat and camera.
			IsOwner = true;
			if (AnimationLayers)
				AnimationLayers.race = currentCharacter.race;
		}

		private void OnDestroy()
		{
			if (Instance == this)
				Instance = null;
		}

		#endregion

		#region Update

		private void Update()
		{
			if (!IsOwner)
				return;

			ReadInput();
			UpdateJump();
			if (_mainMenuPlayer)
				return;

			// Regen is scaled by frame time and capped: HealthRegen 2 over a 0.5 s frame adds 1.
			Health = Mathf.Min(MaxHealth, Health + GetStat(StatType.HealthRegen) * Time.deltaTime);
			Mana = Mathf.Min(MaxMana, Mana + GetStat(StatType.ManaRegen) * Time.deltaTime);
			// A hit at 10 s with a combat time of 5 ends combat on the first frame after 15 s.
			if (_inCombat && Time.time > _lastCombatTime + _combatTime)
			{
				_inCombat = false;
				OnExitCombat?.Invoke();
			}
			FollowCamera();
		}

		private void FixedUpdate()
		{
			// A running path sets positions itself, so physics is left alone.
			if (!IsOwner || !_rigidbody || _pathRoutine != null)
				return;
			// In a mine cart the body is held still and the cart carries the player.
			_rigidbody.velocity = MineCart ? Vector2.zero : input * CurrentSpeed();
		}

		// Before the tweens and the late messages, so a camera shake and CameraBounds (LateUpdate) act on the followed position.
		private void FollowCamera()
		{
			if (!IsOwner || _mainMenuPlayer || !CameraController)
				return;

			Vector3 target = transform.position + _cameraOffset;
			if (_cameraResetTime < _cameraResetDuration)
			{
				_cameraResetTime += Time.deltaTime;
				float t = Mathf.Clamp01(_cameraResetTime / _cameraResetDuration);
				// Smoothstep easing from the reset point to the follow target: t = 0.25 gives
				// 0.156, and t = 0.5 gives 0.5.
				target = Vector3.Lerp(_cameraResetFrom, target, t * t * (3f - 2f * t));
			}
			CameraController.transform.position = target;

			if (Camera)
			{
				// Base size × 3 / zoom: 7.5 at zoom 3, and 3.75 at zoom 6.
				float size = (OverrideCameraZoomLevel ? CameraZoomLevel : 7.5f) * 3f / _zoom;
				// Moves a 4·dt share of the gap each frame, so the size eases toward the target
				// instead of jumping.
				Camera.orthographicSize = Mathf.Lerp(Camera.orthographicSize, size, Time.deltaTime * 4f);
			}
		}

		private void ReadInput()
		{
			if (Paused || Sleeping || !PlayerInput.AllowMovement || _pathRoutine != null)
			{
				// Zero input also makes FixedUpdate stop the body.
				input = Vector2.zero;
				return;
			}

			// The arrow keys move the player too, unless a dialogue has taken them for its choices.
			bool arrows = PlayerInput.AllowArrowKeys && PlayerInput.AllowInput;
			float x = (PlayerInput.GetButton(Button.Right) || arrows && Input.GetKey(KeyCode.RightArrow) ? 1 : 0) - (PlayerInput.GetButton(Button.Left) || arrows && Input.GetKey(KeyCode.LeftArrow) ? 1 : 0);
			float y = (PlayerInput.GetButton(Button.Up) || arrows && Input.GetKey(KeyCode.UpArrow) ? 1 : 0) - (PlayerInput.GetButton(Button.Down) || arrows && Input.GetKey(KeyCode.DownArrow) ? 1 : 0);
			// Opposite keys cancel to zero, and normalizing keeps a diagonal from being faster:
			// (1,1) becomes about (0.707,0.707).
			input = new Vector2(x, y).normalized;
			if (!overrideFacingDirection && input != Vector2.zero)
				facingDirection = DirectionOf(input);

			// A grounded press jumps; one airborne press per jump air-skips, because Jump clears
			// _airSkipped.
			if (PlayerInput.GetButtonDown(Button.Jump) && !MineCart)
			{
				if (Grounded)
					Jump(1f);
				else if (!_airSkipped)
				{
					onAirSkip?.Invoke();
					AirSkip();
				}
			}

			if (_mainMenuPlayer)
				return;

			// The interact key acts on the nearest thing the player stands by.
			if (PlayerInput.GetButtonDown(Button.Interact) && Interactions && Interactions.FirstInteractable != null)
				Interactions.FirstInteractable.Interact(Interactions.GetInteractionType());

			// The seven emote buttons are consecutive enum values; button i sends emote i+1,
			// because 0 means no emote.
			for (int i = 0; i < 7; i++)
			{
				if (PlayerInput.GetButtonDown(Button.Emote1 + i))
					SetEmote((byte)(i + 1));
			}

			// An open inventory blocks items and spells only; movement, jumping, interacting and
			// emotes were already read above.
			if (UIHandler.InventoryOpen)
				return;
			if (UseItem)
			{
				// A use can spend the last of the item, which takes the held item away.
				if (PlayerInput.GetButtonDown(Button.Swing)) UseItem.UseDown1();
				if (UseItem && PlayerInput.GetButton(Button.Swing)) UseItem.Use1();
				if (UseItem && PlayerInput.GetButtonUp(Button.Swing)) UseItem.UseUp1();
				// The right mouse button is read directly, so this checks AllowInput and the
				// disabled Use2 button itself.
				if (UseItem && PlayerInput.AllowInput && !PlayerInput.DisabledButtons.ContainsKey(Button.Use2) && Input.GetMouseButtonDown(1))
					UseItem.UseDown2();
			}
			if (Spell1 && PlayerInput.GetButtonDown(Button.Spell1)) Spell1.UseDown1();
			if (Spell2 && PlayerInput.GetButtonDown(Button.Spell2)) Spell2.UseDown1();
		}

		private float CurrentSpeed()
		{
			// For example, _moveSpeed 5 with Movespeed 1.2 and one multiplier of 0.5 gives 3.
			float speed = _moveSpeed * (_mainMenuPlayer ? Stats.GetStat(StatType.Movespeed) : GetStat(StatType.Movespeed));
			foreach (FloatRef multiplier in moveSpeedMultipliers)
				speed *= multiplier.value;
			return speed;
		}

		private static Direction DirectionOf(Vector2 v)
		{
			// A tie goes to the vertical axis: (1,1) gives North, and (0,0) gives South.
			if (Mathf.Abs(v.x) > Mathf.Abs(v.y))
				return v.x > 0 ? Direction.East : Direction.West;
			return v.y > 0 ? Direction.North : Direction.South;
		}

		#endregion

		#region Movement

		/// <summary>
		/// Keeps the current z. Setting the body's position and velocity as well stops the next
		/// physics step from undoing the move.
		/// </summary>
		public void SetPosition(Vector3 position)
		{
			transform.position = new Vector3(position.x, position.y, transform.position.z);
			if (_rigidbody)
			{
				_rigidbody.position = position;
				_rigidbody.velocity = Vector2.zero;
			}
		}

		public void SetJumpZone(float z)
		{
			_jumpZoneZ = z;
		}

		public void SetJumpZoneSpot(Transform transform)
		{
			_jumpZoneSpot = transform;
		}

		public void Jump(float jumpMultiplier)
		{
			float height = _jumpHeight * jumpMultiplier;
			foreach (FloatRef multiplier in jumpMultipliers)
				height *= multiplier.value;
			if (InJumpZone)
				height = Mathf.Max(height, Mathf.Abs(_jumpZoneZ));
			// The launch speed that reaches the height under this gravity: h = 1 and g = 30 give
			// about 7.75, and 2v/g gives a flight of about 0.52 s.
			_verticalSpeed = Mathf.Sqrt(2f * _gravity * height);
			Grounded = false;
			_airSkipped = false;

			// In a jump zone the jump carries the player to the zone's landing spot.
			_jumpDuration = 2f * _verticalSpeed / _gravity;
			_jumpTime = 0;
			_jumpZoneStart = transform.position;
			if (!InJumpZone)
				_jumpZoneSpot = null;
		}

		public void AirSkip()
		{
			_airSkipped = true;
			// A falling speed counts as 0 before the boost of √(g·h), about 5.48 with the
			// defaults.
			_verticalSpeed = Mathf.Max(_verticalSpeed, 0) + Mathf.Sqrt(_gravity * _jumpHeight);
			// Only the owner dashes; a remote copy gets the vertical boost alone.
			if (!IsOwner)
				return;
			Vector2 dash = facingDirection switch
			{
				Direction.North => Vector2.up,
				Direction.South => Vector2.down,
				Direction.East => Vector2.right,
				_ => Vector2.left,
			};
			// The dash moves one jump height toward the facing direction.
			SetPosition(transform.position + (Vector3)(dash * _jumpHeight));
		}

		private void UpdateJump()
		{
			if (Grounded)
				return;
			// Simple per-frame integration of the arc; landing snaps the height to 0 and raises
			// OnLand once.
			_verticalSpeed -= _gravity * Time.deltaTime;
			_height += _verticalSpeed * Time.deltaTime;
			_jumpTime += Time.deltaTime;
			// The check on _jumpDuration prevents a division by zero; the player slides linearly
			// to the spot over the flight time.
			if (_jumpZoneSpot && _jumpDuration > 0)
				SetPosition(Vector2.Lerp(_jumpZoneStart, _jumpZoneSpot.position, Mathf.Clamp01(_jumpTime / _jumpDuration)));
			if (_height <= 0)
			{
				_height = 0;
				_verticalSpeed = 0;
				_jumpZoneSpot = null;
				Grounded = true;
				OnLand?.Invoke();
			}
			if (Graphics)
				Graphics.localPosition = _graphicsOrigin + new Vector3(0, _height, 0);
		}

		public void SetFullPath(List<PathDescription> path, float pathMoveSpeed, UnityAction onComplete = null)
		{
			// Stopping first ensures only one path routine runs.
			StopPath();
			_pathSpeed = pathMoveSpeed;
			_pathRoutine = StartCoroutine(PathRoutine(path, pathMoveSpeed, onComplete));
		}

		public void StopPath()
		{
			if (_pathRoutine != null)
				StopCoroutine(_pathRoutine);
			_pathRoutine = null;
			input = Vector2.zero;
			if (_rigidbody)
				_rigidbody.velocity = Vector2.zero;
		}

		private IEnumerator PathRoutine(List<PathDescription> path, float speed, UnityAction onComplete)
		{
			// Walks a copy, so changes to the caller's list cannot break the loop.
			foreach (PathDescription step in path.ToList())
			{
				if (step.teleport)
					SetPosition(step.location);
				while (Vector2.Distance(transform.position, step.location) > 0.01f)
				{
					Vector2 toTarget = step.location - (Vector2)transform.position;
					input = toTarget.normalized;
					facingDirection = DirectionOf(toTarget);
					float move = speed * Time.deltaTime;
					// The last step snaps onto the point instead of overshooting: speed 4 at dt
					// 0.02 moves 0.08 per frame.
					SetPosition(toTarget.magnitude <= move ? step.location : (Vector2)transform.position + input * move);
					yield return null;
				}
				// Each step's action runs once the player stands on its location.
				step.action?.Invoke();
			}
			input = Vector2.zero;
			// Cleared before onComplete, so the callback can start another path.
			_pathRoutine = null;
			onComplete?.Invoke();
		}

		#endregion

		#region Camera and graphics

		public void SetZoom(float zoom, bool tween = true)
		{
			// A zero or negative zoom falls back to 3.
			_zoom = zoom > 0 ? zoom : 3f;
			if (!tween && Camera)
				Camera.orthographicSize = (OverrideCameraZoomLevel ? CameraZoomLevel : 7.5f) * 3f / _zoom;
		}

		public void ResetPlayerCamera(Vector3 position, float duration)
		{
			// The camera's own depth is kept, and FollowCamera then eases from this point over the
			// given duration.
			_cameraResetFrom = new Vector3(position.x, position.y, transform.position.z + _cameraOffset.z);
			_cameraResetDuration = duration;
			_cameraResetTime = 0;
			if (Camera)
				Camera.gameObject.SetActive(true);
		}

		public void HideGraphics() => SetGraphicsActive(false);

		public void ShowGraphics() => SetGraphicsActive(true);

		public void SetGraphicsActive(bool active)
		{
			if (Graphics)
				Graphics.gameObject.SetActive(active);
		}

		#endregion

		#region Pausing

		public void AddPauseObject(string key)
		{
			_pauseObjects.Add(key);
			input = Vector2.zero;
			if (_rigidbody)
				_rigidbody.velocity = Vector2.zero;
		}

		public void RemovePauseObject(string key)
		{
			// The unpause event fires only when the last key goes.
			if (_pauseObjects.Remove(key) && _pauseObjects.Count == 0)
				OnUnpausePlayer?.Invoke();
		}

		/// <summary>
		/// Stops the player where it stands; the dialogue it is shown with holds the pause.
		/// </summary>
		public void Pause()
		{
			input = Vector2.zero;
			if (_rigidbody)
				_rigidbody.velocity = Vector2.zero;
		}

		public void PausePlayerWithDialogue(string key, string dialogue, UnityAction onComplete = null)
		{
			// The pause key is held until "Okay" is picked and the dialogue has closed; only then
			// is it removed and onComplete run.
			AddPauseObject(key);
			DialogueController.Instance.SetDefaultBox("");
			DialogueController.Instance.PushDialogue(new DialogueNode
			{
				dialogueText = new List<string> { dialogue },
				responses = new Dictionary<int, Response>
				{
					{ 1, new Response
						{
							responseText = delegate { return "Okay."; },
							action = delegate
							{
								DialogueController.Instance.CancelDialogue(true, delegate
								{
									RemovePauseObject(key);
									onComplete?.Invoke();
								});
							}
						}
					}
				}
			}, null, true, true);
		}

		#endregion

		#region Items

		public void SetUseItem(ushort itemID, int index, bool fromNetwork = false)
		{
			ItemIndex = index;
			// The owner takes the real item from the inventory slot; other copies, or an index out
			// of range, build a fresh item from the ID.
			CurrentItem = IsOwner && Inventory && Inventory.Items != null && index >= 0 && index < Inventory.Items.Count
				? Inventory.Items[index].item
				: ItemDatabase.ValidID(itemID) ? ItemDatabase.GetItemData(itemID).GetItem() : null;
			// Picking the same item in another slot keeps the existing UseItem object.
			if (itemID != Item || !UseItem)
				UseItem = CreateUseItem(UseItem, itemID);
			Item = itemID;
			if (!fromNetwork)
				onSetUseItem?.Invoke(itemID);
		}

		public void SetSpell(ushort itemID, int spellSlot, bool fromNetwork = false)
		{
			// Any slot other than 1 goes to slot 2.
			if (spellSlot == 1)
			{
				Spell1 = CreateUseItem(Spell1, itemID);
				if (Spell1 is SpellUseItem spell1) spell1.SpellSlot = 1;
				Spell1Item = itemID;
				if (!fromNetwork)
					onSetSpell1?.Invoke(itemID);
			}
			else
			{
				Spell2 = CreateUseItem(Spell2, itemID);
				if (Spell2 is SpellUseItem spell2) spell2.SpellSlot = 2;
				Spell2Item = itemID;
				if (!fromNetwork)
					onSetSpell2?.Invoke(itemID);
			}
			if (IsOwner && PlayerInventory)
				PlayerInventory.RefreshSpellImages();
		}

		private UseItem CreateUseItem(UseItem current, int itemID)
		{
			// The old object is always destroyed. An ID of 0, an unknown ID or an item with no use
			// prefab leaves the slot null.
			if (current)
				Destroy(current.gameObject);
			if (itemID == 0 || !ItemDatabase.ValidID(itemID))
				return null;
			ItemData itemData = ItemDatabase.GetItemData(itemID);
			if (!itemData || !itemData.useItem)
				return null;
			// Placed under Graphics, so it rises with the jump.
			UseItem useItem = Instantiate(itemData.useItem, Graphics ? Graphics : transform);
			useItem.SetPlayer(this);
			useItem.SetItemData(itemData);
			return useItem;
		}

		public void Pickup(ItemData itemData)
		{
			Inventory.AddItem(itemData.GetItem(), 1, true);
		}

		#endregion

		#region Stats and progress

		/// <summary>
		/// Adds the sources together: base health 100 + inventory 20 + skills 5 + saved bonus 10
		/// gives 135. Without a loaded save only the base stat counts.
		/// </summary>
		public float GetStat(StatType stat)
		{
			float value = Stats.GetStat(stat);
			if (_mainMenuPlayer || !GameSave.Instance || GameSave.Instance.CurrentSave == null)
				return value;
			if (PlayerInventory)
				value += PlayerInventory.GetStat(stat);
			if (_skillStats)
				value += _skillStats.GetStat(stat);
			if (GameSave.CurrentCharacter.StatBonuses.TryGetValue(stat, out float bonus))
				value += bonus;
			return value;
		}

		public void Heal(float health)
		{
			// Negative amounts work as damage, clamped at 0.
			Health = Mathf.Clamp(Health + health, 0, MaxHealth);
		}

		public void AddMana(float mana)
		{
			Mana = Mathf.Clamp(Mana + mana, 0, MaxMana);
		}

		public void UseMana(float manaCost)
		{
			Mana = Mathf.Max(0, Mana - manaCost);
		}

		/// <summary>
		/// Marks a hit given or taken at this time; combat ends after a quiet spell.
		/// </summary>
		public void Hit(float time)
		{
			// Each hit pushes the end of combat back, but only the first one raises OnEnterCombat.
			_lastCombatTime = time;
			if (_inCombat)
				return;
			_inCombat = true;
			OnEnterCombat?.Invoke();
		}

		public void AddMoney(int amount, bool showNotification = false)
		{
			GameSave.Instance.AddCoins(ID, amount);
			if (showNotification)
				NotificationStack.Instance.SendNotification("Coins", 0, amount);
		}

		public void AddTickets(int amount, bool showNotification = false)
		{
			GameSave.Instance.AddTickets(ID, amount);
			if (showNotification)
				NotificationStack.Instance.SendNotification("Tickets", 0, amount);
		}

		public void AddOrbs(int amount, bool showNotification = false)
		{
			GameSave.Instance.AddOrbs(ID, amount);
			if (showNotification)
				NotificationStack.Instance.SendNotification("Orbs", 0, amount);
		}

		public void AddEXP(ProfessionType profession, float exp)
		{
			float flat = profession switch
			{
				ProfessionType.Farming => GetStat(StatType.BonusFarmingEXP),
				ProfessionType.Combat => GetStat(StatType.BonusCombatEXP),
				ProfessionType.Mining => GetStat(StatType.BonusMiningEXP),
				_ => 0,
			};
			// The flat bonus is added before the multiplier: 10 exp + 2 flat at BonusExperience
			// 0.5 gives 18. Exploration gets no flat bonus.
			GameSave.CurrentCharacter.AddExp(profession, (exp + flat) * (1 + GetStat(StatType.BonusExperience)));
		}

		public int MaxLevel()
		{
			// DefaultIfEmpty makes a character with no professions return 0 instead of throwing.
			return GameSave.CurrentCharacter.Professions.Values.Select(p => p.level).DefaultIfEmpty(0).Max();
		}

		#endregion

		#region Sleeping

		public void RequestSleep(Bed bed)
		{
			// Remote copies, and players already asleep, ignore the request.
			if (!IsOwner || Sleeping)
				return;
			LeftBed = false;
			_bed = bed;
			DialogueController.Instance.SetDefaultBox("");
			DialogueController.Instance.PushDialogue(new DialogueNode
			{
				dialogueText = new List<string> { "Would you like to go to sleep?" },
				responses = new Dictionary<int, Response>
				{
					{ 1, new Response { responseText = delegate { return "Yes"; }, action = delegate { DialogueController.Instance.CancelDialogue(true, GoToSleep); } } },
					{ 2, new Response { responseText = delegate { return "No"; }, action = delegate { DialogueController.Instance.CancelDialogue(); } } }
				}
			}, null, true, false);
		}

		private void GoToSleep()
		{
			Sleeping = true;
			ReadyToSleep = true;
			AddPauseObject("sleep");
			if (_bed)
				SetPosition(_bed.SleepingSpot);
			// Sleeping already zeroes input, so the south facing stays.
			facingDirection = Direction.South;
			// Alone the night starts at once; with others the day cycle waits for everyone and
			// then calls PassOut on each player.
			if (!GameManager.Multiplayer)
				StartCoroutine(OvernightRoutine(false));
		}

		public void PassOut()
		{
			// It counts as passing out only when the player was not already asleep, which shows
			// the notice.
			if (!_overnight)
				StartCoroutine(OvernightRoutine(!Sleeping));
		}

		public void SkipSleep()
		{
			// Advances the day and wakes the player without the overnight UI.
			UpdateOvernight();
			FinishSleeping();
		}

		private IEnumerator OvernightRoutine(bool passedOut)
		{
			_overnight = true;
			Sleeping = true;
			AddPauseObject("sleep");
			DayCycle.Instance.TransitioningDays = true;
			if (passedOut)
				NotificationStack.Instance.SendNotification("You passed out!");
			// The one-second wait lets the notice show before the day changes; CompleteOvernight
			// is reset before the overnight UI opens.
			yield return new WaitForSeconds(1f);
			UpdateOvernight();
			CompleteOvernight = false;
			UIHandler.Instance.ShowOvernightUI();
		}

		private void UpdateOvernight()
		{
			// Only a single player or the host advances the world, while every client updates its
			// own character, day and save.
			if (!GameManager.Multiplayer || GameManager.Host)
				WorldController.Instance.UpdateWorldForOverNight();
			WorldController.Instance.UpdateCharacterOvernight();
			DayCycle.Instance.GoToNextDay();
			Health = MaxHealth;
			Mana = MaxMana;
			GameSave.Instance.SaveGame();
		}

		public void FinishSleeping()
		{
			_overnight = false;
			Sleeping = false;
			ReadyToSleep = false;
			LeftBed = false;
			DayCycle.Instance.DayEnding = false;
			DayCycle.Instance.TransitioningDays = false;
			// Removing the sleep key unpauses the player, unless other keys are still held.
			RemovePauseObject("sleep");
			onCompleteSleep?.Invoke();
		}

		#endregion

		#region Emotes, animations, pets, mounts, chat

		/// <summary>
		/// Offset by one, because emote 0 means none.
		/// </summary>
		public void Emote(Emotes emote) => SetEmote((byte)((int)emote + 1));

		private void SetEmote(byte value)
		{
			emote = value;
			_emoteTween?.Kill();
			// Killing the old tween gives a newer emote its full 2 s. Passing false makes the
			// delay follow Time.timeScale.
			_emoteTween = DOVirtual.DelayedCall(2f, () => emote = 0, false);
		}

		public void SetPlayerAnimation(PlayerAnimation animation)
		{
			_playerAnimation = animation;
			overrideFacingDirection = true;
			facingDirection = animation.facingDirection;
			if (animation.hideUseItem && UseItem)
				UseItem.gameObject.SetActive(false);
		}

		public void CancelPlayerAnimation()
		{
			// Does nothing when no animation is set; otherwise the held item is shown again, even
			// if it was never hidden.
			if (_playerAnimation == null)
				return;
			_playerAnimation = null;
			overrideFacingDirection = false;
			if (UseItem)
				UseItem.gameObject.SetActive(true);
		}

		public void Pet()
		{
			// Pauses the player for one second; calls during that second are ignored.
			if (Petting)
				return;
			Petting = true;
			AddPauseObject("pet");
			DOVirtual.DelayedCall(1f, () =>
			{
				Petting = false;
				RemovePauseObject("pet");
			}, false);
		}

		public void SetPet(Pet newPet)
		{
			PlayerPet = newPet;
			if (IsOwner)
			{
				// The pet panel marks the icon whose name this holds as the active pet.
				GameSave.Instance.SetProgressStringCharacter("pet", newPet ? PetManager.Instance.GetPetName(newPet.petItem.id) : "");
				// With no pet, listeners get a PetItem of -1.
				onSetPet?.Invoke(newPet ? newPet.petItem : new PetItem(-1));
			}
		}

		public void SummonMount()
		{
			if (!_mount)
				return;
			_mount.SummonMount();
			onChangeMount?.Invoke(_mount.id);
		}

		public void UnMount()
		{
			if (!_mount)
				return;
			if (_mount.OnMount)
				_mount.UnMount();
			// A value of 0 tells listeners there is no mount.
			onChangeMount?.Invoke(0);
		}

		public void ChangeMount(PlayerMount mount)
		{
			// A mount with the same id is kept as it is.
			if (_mount && _mount.id == mount.id)
				return;
			if (_mount)
			{
				if (_mount.OnMount)
					_mount.UnMount();
				Destroy(_mount.gameObject);
			}
			_mount = Instantiate(mount, Graphics ? Graphics : transform);
			_mount.SetPlayer(this);
			// The new mount starts hidden until SummonMount.
			_mount.gameObject.SetActive(false);
		}

		public void DisplayChatBubble(string message)
		{
			if (!_chatBubble)
				return;
			if (_chatBubbleTMP)
				_chatBubbleTMP.text = message;
			_chatBubble.SetActive(true);
			_chatTween?.Kill();
			// Each new message restarts the 5 s hide timer.
			_chatTween = DOVirtual.DelayedCall(5f, () => _chatBubble.SetActive(false), false);
		}

		public void SendChatMessage(string playerName, string message)
		{
			QuantumConsole.Instance.LogPlayerText(playerName + ": " + message);
		}

		#endregion
	}
}
