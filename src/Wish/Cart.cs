/*
 * Runs a minecart that carries the player up or down between mine floors. Interact fills and opens
 * a floor picker whose buttons call StartRideNorth or StartRideSouth with a scene name and floor
 * number; those point a scene portal at the scene and hand off to Ride. Ride seats the player
 * through PutPlayerInMinecart, tweens the cart along y and schedules ExitCart for when the move
 * ends, while Update pins the player to the seat. The static currentRoom is shared by every cart
 * and decides which buttons are disabled and which way a ride goes. Delayed calls and effect
 * tweens go into _tweensToKill so OnDisable can stop them.
 */
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Wish
{
    public class Cart : Decoration, IInteractable
    {
        [SerializeField] [HideIf("_infinite")] private float _distance = 30f;
        /// <summary>
        /// Serialized starting direction; Ride overwrites it with the sign of each ride's distance,
        /// and Update and GoingNorth read it.
        /// </summary>
        [SerializeField] private bool _up = true;
        /// <summary>
        /// Chooses the door side: which door sprites show, which closed door holds the seat, and on
        /// which side ExitCart puts the player.
        /// </summary>
        [SerializeField] private bool _leftDoor = true;
        /// <summary>
        /// Static, so every cart shares it. 0 stands for the Quarry and n for Mines n, as Interact
        /// and ExitToQuarry use it.
        /// </summary>
        public static int currentRoom = 0;
        [Header("Minecart Settings")]
        [SerializeField] Transform _leftOpen;
        [SerializeField] Transform _leftClosed;
        [SerializeField] Transform _rightOpen;
        [SerializeField] Transform _rightClosed;
        [SerializeField] Transform _seat;
        [SerializeField] Transform _sparks;
        [SerializeField] SpriteRenderer _glow;
        [SerializeField] Animator _wheelAnimator;
        [SerializeField] bool _infinite;
        [SerializeField] GameObject canvas;
        [SerializeField] GameObject panel;
        [SerializeField] List<UnityEngine.UI.Button> buttons;
        [SerializeField] UnityEngine.UI.Button previousButton;
        [SerializeField] ScenePortalSpot nextScenePortal;
        [SerializeField] ScenePortalSpot prevScenePortal;
        [SerializeField] TextMeshProUGUI currentFloorTMP;
        /// <summary>
        /// True from Ride until UnParentCart; it blocks a second Ride, hides the Enter prompt and
        /// drives Update.
        /// </summary>
        private bool _rolling;
        public bool GoingNorth { get { return _up; } }
        private Vector2 _originalPosition;
        /// <summary>
        /// Counts Ride calls; ExitCart sets it back to 0 only when it equals 2.
        /// </summary>
        private int _iteration;
        private List<Tween> _tweensToKill = new List<Tween>();

        public Transform Transform => transform;

        /// <summary>
        /// Puts the cart in its idle state: the seat goes under the closed door of the chosen side
        /// so a seated player moves with it, only that side's open door shows, the glow is
        /// transparent, the wheels are still and the canvas is hidden.
        /// </summary>
        protected override void Awake() {
            base.Awake();
            _originalPosition = transform.position;
            _sparks.gameObject.SetActive(false);
            _seat.SetParent(_leftDoor ? _leftClosed : _rightClosed);
            _leftOpen.gameObject.SetActive(_leftDoor);
            _leftClosed.gameObject.SetActive(false);
            _rightOpen.gameObject.SetActive(!_leftDoor);
            _rightClosed.gameObject.SetActive(false);
            _glow.color = new Color(1f, 1f, 1f, 0f);
            _wheelAnimator.SetFloat("SpinSpeed", 0f);
            canvas.SetActive(false);
        }
        protected override void OnDisable() {
            base.OnDisable();
            // Kills the tracked tweens first so the delayed ExitCart and effect updates cannot
            // fire on a disabled cart, then releases a player who is still riding.
            foreach (Tween tween in _tweensToKill) {
                tween.Kill();
            }
            if (_rolling) {
                ExitCart();
            }
        }

        protected virtual void Update() {
            // While riding, keeps the player on the seat every frame and faces them along the
            // direction of travel.
            if (_rolling && player) {
                player.SetPosition(_seat.transform.position);
                player.facingDirection = (_up ? Direction.North : Direction.South);
            }
        }

        public void Interact(int interactType) {
            // Button i stands for floor i+1. In a mine it is disabled if it is the current floor.
            // Otherwise it is enabled if either unlock flag for i is set, and button 0 is always
            // enabled.
            for(int i = 0; i < buttons.Count; i++) {
                UnityEngine.UI.Button button = buttons[i];
                if (SceneSettingsManager.Instance.GetCurrentSceneSettings?.mapType == MapType.Mine && currentRoom == i + 1) {
                    button.interactable = false;
                } else {
                    button.interactable = (GameSave.Instance.GetProgressBoolWorld($"minesUnlock{i}")
                        || GameSave.Instance.GetProgressBoolWorld($"minesUnlockTemp{i}") || i == 0);
                }
                // Copies i so each listener keeps its own index rather than the shared loop
                // variable.
                int index = i;
                button.onClick.AddListener(() => {
                    // Floors at or above currentRoom ride north, lower ones south. For example,
                    // with currentRoom 3, button 1 (floor 2) rides south to Mines2 and button 2
                    // (floor 3) rides north to Mines3.
                    if(index + 1 >= currentRoom) {
                        StartRideNorth($"Mines{index + 1}", index + 1);
                    }
                    if(index + 1 < currentRoom) {
                        StartRideSouth($"Mines{index + 1}", index + 1);
                    }
                });
            }
            // Going back is not offered from the Quarry scene.
            previousButton.interactable = (!(ScenePortalManager.ActiveSceneName.Equals("Quarry")));
            if (currentRoom == 0) currentFloorTMP.text = $"Current Floor: </b></i>Quarry";
            else currentFloorTMP.text = $"Current Floor: </b></i>{currentRoom}";
            UIHandler.Instance.OpenUI(panel, panel.transform.parent);
        }

        public void EndInteract(int interactType) {
            UIHandler.Instance.CloseExternalUI(panel);
        }

        public void Target() { }
        public void UnTarget() { }

        /// <summary>
        /// Offers the Enter prompt one unit below the cart, and only while no ride is in progress.
        /// </summary>
        public InteractionInfo InteractionPoint { get {
            InteractionInfo info = new InteractionInfo() {
                transform = transform,
                interactionPoint = transform.position + new Vector3(0f, -1f, -1f),
                interactionText = new List<string>() {"Enter"},
                canInteract = !_rolling
            };
            return info;
        } }

        public void StartRideNorth(string scene, int room) {
            // Records the destination floor before the ride starts, so currentRoom already names
            // it while the cart moves.
            currentRoom = room;
            StartRideNorth(scene);
        }
        public void StartRideNorth(string scene) {
            // Points the forward portal at the scene, then rides 20 units up, which Ride turns
            // into about 6.67 s.
            nextScenePortal.SetScene(scene);
            StartRide(transform.position + new Vector3(0.25f, 0f),
                                            transform.position + new Vector3(0.25f, 20f));
        }
        public void ExitToQuarry() {
            // Floor 0 stands for the Quarry.
            StartRideSouth("Quarry", 0);
        }
        public void StartRideSouth(string scene, int room) {
            currentRoom = room;
            StartRideSouth(scene);
        }
        public void StartRideSouth(string scene) {
            // Points the backward portal at the scene, then rides 20 units down.
            prevScenePortal.SetScene(scene);
            StartRide(transform.position + new Vector3(0.25f, 0f),
                                            transform.position + new Vector3(0.25f, -20f));
        }

        /// <summary>
        /// Rides without changing either portal's scene.
        /// </summary>
        public void StartRideNorth() {
            StartRide(transform.position + new Vector3(0.25f, 0f),
                                            transform.position + new Vector3(0.25f, 20f));
        }
        
        public void StartRideSouth() {
            StartRide(transform.position + new Vector3(0.25f, 0f),
                                            transform.position + new Vector3(0.25f, -20f));
        }

        /// <summary>
        /// Start accelerates from rest; Finish in EndRide decelerates to a stop with effects fading
        /// out.
        /// </summary>
        public void StartRide(Vector2 from, Vector2 to) {
            Ride(from, to, MinecartRide.Start);
        }

        
        public void EndRide(Vector2 from, Vector2 to) {
            Ride(from, to, MinecartRide.Finish);
        }
        
        public void Ride(Vector2 from, Vector2 to, MinecartRide start) {
            // A cart that is already rolling ignores new requests, so rides cannot overlap.
            if (_rolling) {
                return;
            }

            Ease ease = Ease.InQuad;
            switch (start) {
                case MinecartRide.Start:
                    ease = Ease.InQuad;
                    break;
                case MinecartRide.Finish:
                    ease = Ease.OutQuad;
                    break;
                case MinecartRide.Constant:
                    ease = Ease.Linear;
                    break;
            }

            // Moves the cart so that from lies 0.25 to its right, the offset the StartRide callers
            // add; with those callers the cart stays where it stands.
            transform.position = from + new Vector2(-0.25f, 0f);

            PutPlayerInMinecart();
            float distance = to.y - from.y;
            // Speed is 3 units per second and the sign is dropped, so a 20 unit trip either way
            // takes about 6.67 s.
            float time = Mathf.Abs(distance / 3f);

            // This delayed call is added to the kill list, so it does not run ExitCart after the
            // cart is disabled.
            _tweensToKill.Add(DOVirtual.DelayedCall(time, ExitCart, false));
            player.facingDirection = distance > 0f ? Direction.North : Direction.South;

            // Positive distance means north; Update reads this to face the player.
            _up = (distance > 0f);

            // Relative move along y only. It carries the player because they are parented to the
            // seat.
            transform.DOMove(new Vector3(0f, distance, 0f), time).SetRelative(true).SetEase(ease);

            _rolling = true;

            // Closes the door on the chosen side for the ride.
            _leftOpen.gameObject.SetActive(false);
            _leftClosed.gameObject.SetActive(_leftDoor);
            _rightOpen.gameObject.SetActive(false);
            _rightClosed.gameObject.SetActive(!_leftDoor);
            GetComponent<Animator>().SetBool("On", true);

            LightFlicker _flicker = _sparks.GetComponentInChildren<LightFlicker>(true);
            // Start and Constant ramp the effects up. Sparks appear after 1 s. Glow goes to alpha
            // 0.8 and flicker from -1 to 1.2, both over 3 s after 0.5 s. Wheel speed goes from 0
            // to 1 over 3 s after 0.2 s.
            if (start == MinecartRide.Start || start == MinecartRide.Constant) {
                _sparks.gameObject.SetActive(false);
                _tweensToKill.Add(DOVirtual.DelayedCall(1f, () => {
                    _sparks.gameObject.SetActive(true);
                }));


                _tweensToKill.Add(DOTween.ToAlpha(() => _glow.color, x => _glow.color = x, 0.8f, 3f).SetDelay(0.5f));

                _tweensToKill.Add(DOVirtual.Float(0f, 1f, 3f, x => _wheelAnimator.SetFloat("SpinSpeed", x)).SetDelay(0.2f));
                _tweensToKill.Add(DOVirtual.Float(-1f, 1.2f, 3f, x => _flicker.SetIntensity(x)).SetDelay(0.5f));
            } else {
                // Finish begins with every effect at full strength, and the sparks stop 0.6 s
                // before arrival.
                _glow.color = new Color(1f, 1f, 1f, 0.8f);
                _wheelAnimator.SetFloat("SpinSpeed", 1f);
                _flicker.SetIntensity(1.2f);
                _sparks.gameObject.SetActive(true);
                _tweensToKill.Add(DOVirtual.DelayedCall(time - 0.6f, () => {
                    _sparks.gameObject.SetActive(false);
                }));

                // The wheel and flicker fades start at time - part so they end as the cart
                // arrives. For example, time 6.67 gives part 3 and a start at 3.67 s, while time 2
                // gives part 2 and a start at once.
                float part = Mathf.Min(3f, time);
                _tweensToKill.Add(DOTween.ToAlpha(() => _glow.color, x => _glow.color = x, 0f, 3f).SetDelay(time - part));
                _tweensToKill.Add(DOVirtual.Float(1f, 0f, part, x => _wheelAnimator.SetFloat("SpinSpeed", x)).SetDelay(time - part));
                _tweensToKill.Add(DOVirtual.Float(1.2f, -1f, part, x => _flicker.SetIntensity(x)).SetDelay(time - part));
            }

            _iteration++;
            
        }

        /// <summary>
        /// Ends a ride: releases the player, places them 1.25 units beside the seat on the door
        /// side, reopens the door and turns the animator off.
        /// </summary>
        public void ExitCart() {
            Player player = Player.Instance;
            // Without a player instance nothing is changed.
            if (!player) {
                return;
            }

            UnParentCart();

            player.transform.position = _seat.position + (_leftDoor ? Vector3.left : Vector3.right) * 1.25f;

            _leftOpen.gameObject.SetActive(_leftDoor);
            _leftClosed.gameObject.SetActive(false);
            _rightOpen.gameObject.SetActive(!_leftDoor);
            _rightClosed.gameObject.SetActive(false);
            GetComponent<Animator>().SetBool("On", false);
            if (_iteration == 2) {
                _iteration = 0;
            }
        }

        public void UnParentCart() {
            Player player = Player.Instance;
            // DontDestroyOnLoad only applies to root objects, so the player is first unparented
            // from the seat.
            Player.Instance.transform.SetParent(null);
            DontDestroyOnLoad(Player.Instance.gameObject);
            player.MineCart = null;
            Player.Instance.RemovePauseObject("cart");
            // The intro cutscene also calls this method directly to free the player without moving
            // them or touching the doors.
            player.overrideFacingDirection = false;
            _rolling = false;
        }

        /// <summary>
        /// Closes the picker and marks the player as in this cart, paused under the "cart" key. The
        /// player is placed on the seat and then parented to it, so the cart's tween carries them.
        /// </summary>
        private void PutPlayerInMinecart() {
            UIHandler.Instance.CloseExternalUI(panel);
            player = Player.Instance;
            player.overrideFacingDirection = true;
            player.MineCart = this;
            player.SetPosition(_seat.transform.position);
            player.transform.SetParent(_seat);
            Player.Instance.AddPauseObject("cart");
        }
    }
}
