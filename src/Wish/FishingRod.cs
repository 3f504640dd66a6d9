/*
 * Drives a fishing rod tool through charge, cast, wait and reel phases. Pressing starts a charge
 * that raises _power from 0.33 toward 1 while held; releasing checks for water at the predicted
 * landing tile and either casts or cancels. A cast tweens the bobber out along the facing
 * direction and down to the water's height; once BobberInWater is set and that tween finishes,
 * LateUpdate starts the bobbing and marks the rod ready. A later press with a hooked fish reels it
 * in, spawning a pickup and a caught-fish dialogue. Each phase change made by the owning player is
 * serialized as a FishingData state byte, and ReceiveUseEvent replays those states on other copies
 * of the rod.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using QFSW.QC;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Serialization;
using UnityEngine.Tilemaps;
using ZeroFormatter;

namespace Wish
{
    /// <summary>
    /// The private flags _fishing, _startCastingLine and _fishingAnimationComplete, together with
    /// ReadyForFish, Reeling and CurrentFish, decide what each input handler does;
    /// CancelFishingAnimation resets most of them together.
    /// </summary>
    public class FishingRod : Tool
    {
        [Header("Fishing Settings")]
        public int fishingPower;

        [SerializeField] private Bobber _bobber;
        [SerializeField] private AnimationCurve _bobberCurve;
        [SerializeField] private Transform _bobberStart;
        [SerializeField] private LineRenderer _lineRenderer;
        [SerializeField] private ParticleSystem _bobberHitWaterParticles;
        [SerializeField] private ParticleSystem _waterDistortionParticles;
        [SerializeField] private CatenaryLineRenderer _catenary;
        [SerializeField] private Slider _powerSlider;
        [SerializeField] private List<Image> _sliderImages;
        [SerializeField] private Image _powerSliderFillImage;
        [SerializeField] private AudioClip bobberHitWaterSound;
        [SerializeField] private AudioClip pullFishSound;

        public int fishAttractionRate = 1;
        /// <summary>
        /// Base cast length in world units, scaled by _power; north and south throws are also
        /// multiplied by SQRT_TWO, so with 4 and a power of 0.5 an east cast travels 2 units and a
        /// north cast about 2.83.
        /// </summary>
        public float throwDistance = 4f;
        public float powerIncreaseSpeed = 1f;

        /// <summary>
        /// Base flight time of a cast in seconds; Action shortens it by a third of the height the
        /// bobber has to drop to reach the water.
        /// </summary>
        private float _duration = 1.25f;
        private bool _canUseFishingRod = true;

        private bool _fishing;
        /// <summary>
        /// Set true when the cast's height tween finishes or on cancel; LateUpdate consumes it to
        /// start bobbing once, so the looping tween is not added again every frame.
        /// </summary>
        private bool _fishingAnimationComplete;
        private Direction _currentDirection;
        /// <summary>
        /// Cast strength, kept between 0.33 and 1 while charging; it scales the throw distance, the
        /// water check and the slider shake.
        /// </summary>
        private float _power;
        private bool _startCastingLine;

        public bool BobberInWater { get; set; }
        
        public bool ReadyForFish { get; set; }

        public Fish CurrentFish { get; set; }

        public Fish TargetFish { get; set; }

        public bool Reeling { get; private set; }

        /// <summary>
        /// Static hook invoked each time a caught-fish dialogue closes, whichever rod instance made
        /// the catch.
        /// </summary>
        public static UnityAction winMiniGame;

        protected override float AttackAnimationDuration
        {
            get
            {
                // Returns -1 while not fishing; while fishing, the animation length is divided by
                // attack speed.
                if (!_fishing) return -1;
                return _attackAnimation.Duration / AttackSpeed();
            }
        }

        protected override float ActionDelay
        {
            get
            {
                // if we're not fishing, the cast animation we're using is the attack animation
                if (!_fishing) return 1.375f / AttackSpeed();

                // Read at the moment a delayed Action is scheduled, so whether _fishing has
                // already been flipped decides which of the two delays applies.
                return _actionDelay;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            _bobber.FishingRod = this;
            _fishing = false;
            _fishingAnimationComplete = true;
            _bobber.gameObject.SetActive(false);
            _lineRenderer.gameObject.SetActive(false);

            DisableFishingPowerSlider();
        }

        protected override void LateUpdate()
        {
            // Nothing runs during a scene transition, and that includes the animator parameter
            // updates.
            if (GameManager.SceneTransitioning) return;
            
            if (BobberInWater && _fishingAnimationComplete)
            {
                // Loops forever as a yoyo of 0.09 on z every 2 s, until Action or
                // CancelFishingAnimation kills the bobber's tweens with DOKill.
                _bobber.transform.DOBlendableMoveBy(new Vector3(0, 0, -0.09f), 2f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
                _fishingAnimationComplete = false;
                ReadyForFish = true;
                _bobber.Bobbing();
            }

            _animator.SetInteger("Direction", (int)player.facingDirection);
            _animator.SetBool("Swinging", Attacking);
            // The fishing animation is held both while charging and while the line is out.
            _animator.SetBool("Fishing", _startCastingLine || _fishing);
            _animator.SetFloat("AttackSpeed", AttackSpeed());
        }

        protected override void OnDisable()
        {
            if (GameManager.ApplicationQuitting) return;
            base.OnDisable();
            Player.Instance.RemovePauseObject("fishingrod");
            // The bobber is detached from the rod during a cast, so it has to be destroyed
            // explicitly instead of going with the rod.
            if (_bobber.gameObject) Destroy(_bobber.gameObject);
        }

        /// <summary>
        /// Throws the bobber out when fishing, otherwise pulls it back in.
        /// </summary>
        protected override void Action(Vector2Int position)
        {
            // A fish on the line is landed here, before the fields below clear CurrentFish; only
            // the owner runs the catch, while other copies just play the pull-back.
            if (player.IsOwner && CurrentFish) StartMiniGame();
            
            CurrentFish = null;
            TargetFish = null;
            Reeling = false;
            _fishingAnimationComplete = false;
            // Bobber and line visibility follow _fishing, so they are shown when this call throws
            // and hidden when it pulls back; DOKill stops any bob or flight tweens still running.
            _bobber.gameObject.SetActive(_fishing);
            _lineRenderer.gameObject.SetActive(_fishing);
            _bobber.transform.DOKill();

            if (_fishing)
            {
                _bobber.Bobbing(false);
                _swingAnimation = SwingAnimation.VerticalSlash;
                _bobber.transform.position = _bobberStart.position;
                // Unparenting while keeping the world position lets the bobber fly on its own,
                // independent of the rod's transform.
                _bobber.transform.SetParent(null, true);
                float n = GetBobberHeight(player.transform.position, _currentDirection);
                // t is the flight time: with _duration 1.25, a start z of 0.3 and water at z 0, t
                // = 1.25 - 0.3/3 = 1.15 s. The height tween takes t - 0.5, and the splash, sound
                // and first rotation fire at t - 1.
                float t = _duration - (_bobberStart.transform.position.z - n) / 3f;
                
                switch (_currentDirection)
                {
                    case Direction.North:
                        _bobber.transform.DOBlendableMoveBy(new Vector3(0, throwDistance * _power * Constants.SQRT_TWO, 0), t).SetEase(Ease.OutQuad).SetUpdate(UpdateType.Fixed);
                        break;
                    case Direction.South:
                        _bobber.transform.DOBlendableMoveBy(new Vector3(0, -throwDistance * _power * Constants.SQRT_TWO, 0), t).SetEase(Ease.OutQuad).SetUpdate(UpdateType.Fixed);
                        break;
                    case Direction.East:
                        _bobber.transform.DOBlendableMoveBy(new Vector3(throwDistance * _power, 0, 0), t).SetEase(Ease.OutQuad).SetUpdate(UpdateType.Fixed);
                        break;
                    case Direction.West:
                        _bobber.transform.DOBlendableMoveBy(new Vector3(-throwDistance * _power, 0, 0), t).SetEase(Ease.OutQuad).SetUpdate(UpdateType.Fixed);
                        break;
                }

                // Lowers the bobber to the water's z over the shorter window; its completion sets
                // the flag that LateUpdate waits for together with BobberInWater.
                _bobber.transform.DOBlendableMoveBy(new Vector3(0, 0, _bobberStart.transform.position.z - n),
                                       t - 0.5f)
                                   .SetEase(_bobberCurve)
                                   .OnComplete(() => { _fishingAnimationComplete = true; })
                                   .SetUpdate(UpdateType.Fixed);

                // The sound delay follows time scale, while the two particle delays below ignore
                // it.
                DOVirtual.DelayedCall(t - 1, () => AudioManager.Instance.PlayOneShot(bobberHitWaterSound, _bobber.transform.position), false);

                // Spins from -45 to -165 degrees during the flight, then settles upright over 0.75
                // s once the splash delay has passed.
                _bobber.transform.localEulerAngles = new Vector3(0, 0, -45);
                _bobber.transform.DOLocalRotate(new Vector3(0, 0, -165), t - 1);
                _bobber.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.75f).SetDelay(t - 1);

                DOVirtual.DelayedCall(t - 1,
                                      () => ParticleManager.Instance.InstantiateParticle(_bobberHitWaterParticles, _bobber.transform.position), true);

                DOVirtual.DelayedCall(t - 1,
                                      () => ParticleManager.Instance.InstantiateParticle(_waterDistortionParticles, _bobber.transform.position + new Vector3(0, 0.5f, 0)), true);

                // Animates the catenary's mid offset from -0.1 to -0.8 over the flight, with sine
                // easing.
                DOVirtual.Float(-0.1f, -0.8f, t - 1, (x) => { _catenary.midOffset = x; }).SetEase(Ease.InOutSine);
                return;
            }
            
            // Pull-back branch: the bobber rejoins the rod's transform, where
            // CancelFishingAnimation also puts it.
            _swingAnimation = SwingAnimation.Pull;
            _bobber.transform.SetParent(transform);
        }

        /// <summary>
        /// Used to reel in a fish that's on the line.
        /// </summary>
        public override void Use1()
        {
            // Only the owner handles input, and none is taken during the post-cancel cooldown,
            // after a catch until its dialogue closes, or while a reel is under way.
            if (!player.IsOwner || !_canUseFishingRod || Reeling) return;

            if (_fishing)
            {
                // A press before the bobber has settled does nothing; once it has settled, a press
                // with no fish, or one whose Attack fails, cancels the cast.
                if (ReadyForFish)
                {
                    var mousePos = GetOffset();
                    if (CurrentFish && Attack(mousePos) == true)
                    {
                        ReelInFish();
                        return;
                    }

                    CancelFishingAnimation();
                }
            }
            else if (_startCastingLine)
            {
                // Each call adds 0.33 × deltaTime × powerIncreaseSpeed, so at speed 1 the charge
                // needs about two seconds of accumulated deltaTime to go from 0.33 to 1.
                _power += (0.33f * Time.deltaTime) * powerIncreaseSpeed;
                _power = Mathf.Clamp(_power, 0.33f, 1f);

                // Maps power 0.33–1 onto the slider: 0.33 gives 0 and 0.66 gives about 0.5; the
                // colour runs from red to green with it and keeps the fill's current alpha.
                _powerSlider.value = (_power - 0.33f) * 1.5f;

                var sliderColor = Color.Lerp(Color.red, Color.green, _powerSlider.value);
                _powerSliderFillImage.color = new Color(sliderColor.r, sliderColor.g, sliderColor.b, _powerSliderFillImage.color.a);
            }
        }

        private void ReelInFish()
        {
            _frameRate = 8;
            ReadyForFish = false;
            Reeling = true;
            // Flipping _fishing before scheduling makes ActionDelay return the cast value and
            // sends the delayed Action into its pull-back branch, which lands CurrentFish if one
            // is set.
            _fishing = !_fishing;
            _swingAnimation = _fishing ? SwingAnimation.SpearStab : SwingAnimation.CowDeath;

            // pos is captured now, so a change before the delay ends does not alter the delayed
            // Action's target.
            var mousePos = pos;
            DOVirtual.DelayedCall(ActionDelay / AttackSpeed(), () => Action(mousePos));

            SendFishingState(3);
        }

        public override void ReceiveUseEvent(Vector2 mousePosition, byte[] meta)
        {
            // Meta that fails to deserialize is ignored; the state bytes match the ones
            // SendFishingState broadcasts from the owner.
            if (!DeserializeMeta(meta, out FishingData result)) return;
            
            pos = result.position.ToVector2Int();
                
            switch (result.state)
            {
                case 0: // start casting
                    // Attack skips its usual can-attack gating so the replayed swing plays
                    // regardless of the local state.
                    Attack(mousePosition, ignoreCanAttack: true);
                    StartCast();
                    break;
                case 1: // cast
                    // Direction and power are taken from the owner so the replayed throw matches
                    // its heading and distance.
                    _currentDirection = result.direction;
                    _power = result.power;
                    CastLine();
                    break;
                case 2: // cancel
                    CancelFishingAnimation();
                    break;
                case 3:
                    Attack(mousePosition, ignoreCanAttack: true);
                    ReelInFish();
                    break;
            }
        }

        /// <summary>
        /// Wind up (charge) the fishing rod
        /// </summary>
        public override void UseDown1()
        {
            if (!player.IsOwner || !_canUseFishingRod || Reeling) return;
            
            if (!_fishing)
            {
                var mousePos = GetOffset();
                // A new charge starts only when none is in progress and Attack accepts the aim
                // offset.
                if (!_startCastingLine && Attack(mousePos))
                {
                    StartCast();
                }
            }
        }

        private void StartCast()
        {
            // Charge state: the animation is frozen at frame rate 0, power is reset to its 0.33
            // floor, and the slider is shown empty and red.
            _startCastingLine = true;
            _frameRate = 0;
            _power = 0.33f;
            _fishing = false;
            _swingAnimation = SwingAnimation.VerticalSlash;
            _powerSliderFillImage.color = Color.red;
            EnableFishingPowerSlider();
            _powerSlider.value = 0f;

            SendFishingState(0);
        }
        
        /// <summary>
        /// Throw the fishing rod
        /// </summary>
        public override void UseUp1()
        {
            if (!player.IsOwner || !_canUseFishingRod || Reeling) return;

            // A release while the line is out is ignored; reeling happens through Use1.
            if (_fishing) return;

            if (_startCastingLine)
            {
                DisableFishingPowerSliderWithAnimation();

                // A landing spot without water cancels instead of casting.
                if (CheckForWater(_bobberStart.position, _currentDirection))
                {
                    CastLine();
                }
                else
                {
                    CancelFishingAnimation();
                }
                    
            }

            // Cleared on every path, including when no charge was running.
            _startCastingLine = false;
        }

        private void CastLine()
        {
            _frameRate = 8;
            ReadyForFish = false;
            Reeling = false;
            _startCastingLine = false;
            _swingAnimation = SwingAnimation.VerticalSlash;
            var mousePos = pos;
            // Setting _fishing before scheduling makes ActionDelay return _actionDelay and sends
            // Action into its throw branch.
            _fishing = true;
            DOVirtual.DelayedCall(ActionDelay / AttackSpeed(), () => Action(mousePos));
            
            SendFishingState(1);
        }

        private void SendFishingState(byte state)
        {
            var mousePos = GetOffset();

            // Only the owner broadcasts, so states replayed through ReceiveUseEvent are not sent
            // back out.
            if (player.IsOwner)
            {
                Player.useEvent?.Invoke(mousePos,
                                 ZeroFormatterSerializer.Serialize(new FishingData
                                                                   {
                                                                       state = state,
                                                                       direction = _currentDirection,
                                                                       position = new SerializedVector2Int(pos.x, pos.y),
                                                                       power = _power
                                                                   }));
            }
        }

        protected void CancelFishingAnimation()
        {
            // Full reset to idle: flags cleared, bobber hidden, tweens killed and bobber
            // reattached, then a 0.5 s input cooldown and a cancel broadcast.
            FinishAttackAnimation();
            _frameRate = 8;
            CurrentFish = null;
            TargetFish = null;
            Reeling = false;
            _fishing = false;
            _canAttack = true;
            _fishingAnimationComplete = true;
            _startCastingLine = false;
            _bobber.gameObject.SetActive(_fishing);
            _lineRenderer.gameObject.SetActive(_fishing);
            _bobber.transform.DOKill();
            _bobber.transform.SetParent(transform);
            StartCoroutine(ResetFishingRodRoutine());
            SendFishingState(2);
        }

        protected override Direction GetAttackDirection(Vector2 mousePos)
        {
            // While the line is out, the direction stays locked to the cast direction whatever the
            // mouse position.
            if (!_fishing) _currentDirection = base.GetAttackDirection(mousePos);
            return _currentDirection;
        }

        public void HasFish(Fish fish)
        {
            // Use1 checks CurrentFish to choose between reeling and cancelling.
            CurrentFish = fish;
        }

        private void StartMiniGame()
        {
            WinMiniGame();
        }

        private void WinMiniGame()
        {
            AudioManager.Instance.PlayOneShot(pullFishSound, _bobber.transform.position);

            // Rod use, action bar switching and the "fishingrod" pause stay locked until the
            // caught-fish dialogue closes.
            _canUseFishingRod = false;
            PlayerInput.AllowChangeActionBarItem = false;
            Player.Instance.AddPauseObject("fishingrod");
            var nearbyNpCs = Utilities.NPCCast(transform.position, 500);
            // Any NPC within 500 units whose name contains "Cow" or "Chicken" is set to its idle
            // animation state.
            foreach (var npc in nearbyNpCs)
            {
                if (npc.name.Contains("Cow") || npc.name.Contains("Chicken"))
                    npc.SetAnimationStateFromTester((int)AIState.Idle);
            }

            // fishItem is captured locally because CurrentFish is destroyed and cleared at the end
            // of this method, before the pickup reaches the player.
            var fishItem = CurrentFish.fishData;
            var fishPickup = Pickup.Spawn(CurrentFish.transform.position.x, CurrentFish.transform.position.y, CurrentFish.transform.position.z, fishItem.id, 1, true, 0.08f, Pickup.BounceAnimation.Fish);

            fishPickup.OnReachedPlayer += () =>
            {
                // The dialogue, the unlocks and the reward run only when this rod belongs to the
                // local player instance.
                if (player == Player.Instance)
                {
                    DialogueController.Instance.CancelDialogue();
                    DialogueController.Instance.SetDefaultBox();

                    DialogueController.Instance.PushDialogue(new DialogueNode()
                    {
                        dialogueText = new List<string>()
                        {
                            "You caught a " + fishItem.FormattedName + "!"
                        }
                    }, () =>
                    {
                        Player.Instance.CancelPlayerAnimation();
                        fishPickup.DestroyPickup();
                        _canUseFishingRod = true;
                        PlayerInput.AllowChangeActionBarItem = true;
                        PlayerInput.AllowMovement = true;
                        Player.Instance.RemovePauseObject("fishingrod");
                        winMiniGame?.Invoke();
                        // EXP is the fish's base experience times the quality multiplier; for
                        // example, 20 on an Epic catch gives 35.
                        Player.Instance.AddEXP(ProfessionType.Exploration, fishItem.experience * QualityExperienceMultiplier(((FishItem)fishPickup.Item).Quality));
                    });
                }
            };

            CurrentFish.Catch();
            Destroy(CurrentFish.gameObject);
            CurrentFish = null;
        }

        private float GetBobberHeight(Vector2 currentPosition, Direction direction)
        {
            // Predicts the landing point with the current _power, without the extra 0.175 that
            // CheckForWater adds.
            Vector2 landingPoint = currentPosition;
            switch (direction)
            {
                case Direction.North:
                    landingPoint += new Vector2(0, throwDistance * _power * Constants.SQRT_TWO);
                    break;
                case Direction.South:
                    landingPoint += new Vector2(0, -throwDistance * _power * Constants.SQRT_TWO);
                    break;
                case Direction.East:
                    landingPoint += new Vector2(throwDistance * _power, 0);
                    break;
                case Direction.West:
                    landingPoint += new Vector2(-throwDistance * _power, 0);
                    break;
            }

            // A zero-length circle cast of radius 0.25 works as an overlap test on the Water
            // layer; the hit collider's z becomes the height the bobber drops to, or 0 when
            // nothing is found.
            var raycast = Physics2D.CircleCast(landingPoint, 0.25f, Vector2.zero, 0, 1 << LayerMask.NameToLayer("Water"));
            if (raycast)
            {
                Debug.Log("Found Water " + raycast.collider.name);
                return raycast.collider.transform.position.z;
            }

            return 0;
        }
        
        private bool CheckForWater(Vector2 currentPosition, Direction direction)
        {
            Vector2 landingPoint = currentPosition;
            // The water check reaches 0.175 of power further than the throw itself, so a power of
            // 0.5 tests 0.675 × throwDistance.
            float power = _power + 0.175f;
            switch (direction)
            {
                case Direction.North:
                    landingPoint += new Vector2(0, throwDistance * power * Constants.SQRT_TWO);
                    break;
                case Direction.South:
                    landingPoint += new Vector2(0, -throwDistance * power * Constants.SQRT_TWO);
                    break;
                case Direction.East:
                    landingPoint += new Vector2(throwDistance * power, 0);
                    break;
                case Direction.West:
                    landingPoint += new Vector2(-throwDistance * power, 0);
                    break;
            }

            // Truncates to tile coordinates. Vertical offsets are divided back by SQRT_TWO to undo
            // the scaling applied above.
            return GameManager.Instance.HasWater(new Vector2Int((int)landingPoint.x, (int)(landingPoint.y / Constants.SQRT_TWO)));
        }

        private static float QualityExperienceMultiplier(ItemQuality quality)
        {
            // Normal gives 1, Rare 1.25, Epic 1.75 and Legendary 2.5; any other quality falls back
            // to 1.
            switch (quality)
            {
                case ItemQuality.Normal:
                    return 1f;
                case ItemQuality.Rare:
                    return 1.25f;
                case ItemQuality.Epic:
                    return 1.75f;
                case ItemQuality.Legendary:
                    return 2.5f;
            }

            return 1f;
        }

        private void EnableFishingPowerSlider()
        {
            // Only the owner sees the slider fade in; the images start transparent and reach full
            // alpha over 0.25 s while keeping their RGB.
            if (!player.IsOwner) return;
            
            foreach (var image in _sliderImages)
            {
                var color = image.color;
                image.color = new Color(color.r, color.g, color.b, 0);
                image.DOColor(new Color(color.r, color.g, color.b, 1f), 0.25f);
            }
        }

        private void DisableFishingPowerSlider()
        {
            // Hides the slider instantly without tweens; Awake uses it to start hidden.
            foreach (var image in _sliderImages)
            {
                var color = image.color;
                image.color = new Color(color.r, color.g, color.b, 0);
            }
        }

        private void DisableFishingPowerSliderWithAnimation()
        {
            // Shake strength scales with power, so a full charge shakes twice as wide as a half
            // charge; the images then fade out over 0.5 s after a 0.25 s delay.
            _powerSlider.transform.DOShakePosition(0.4f, new Vector3(0.2f * _power, 0.1f * _power), 45, 90, false, true);
            foreach (var image in _sliderImages)
            {
                var color = image.color;
                image.color = new Color(color.r, color.g, color.b, 1f);
                image.DOColor(new Color(color.r, color.g, color.b, 0), 0.5f).SetDelay(0.25f);
            }
        }

        private IEnumerator ResetFishingRodRoutine()
        {
            // Blocks all rod input for half a second after a cancel.
            _canUseFishingRod = false;
            yield return new WaitForSeconds(0.5f);
            _canUseFishingRod = true;
        }
    }
}
