/*
 * Moves the local player to another scene when they walk into its trigger or interact with it. It
 * first checks progress flags, a completed quest, an NPC relationship level and opening hours.
 * Static fields are shared by every portal. _usedPortal blocks trigger use for one second after
 * UsePortal. _prevScene and _prevSpot record where the last ordinary trip began, so a return
 * portal can send the player back. playerHouseNumber holds the house number of the last portal
 * used. All moves go through ScenePortalManager.ChangeScene.
 */
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;
using QFSW.QC;


namespace Wish
{

    public class ScenePortalSpot : MonoBehaviour, IInteractable
    {
        /// <summary>
        /// Set by UsePortal and cleared one second later. Only the trigger path checks it; Interact
        /// does not.
        /// </summary>
        static bool _usedPortal = false;

        private const float _maxDistance = 2f;

        [SerializeField] Vector2 _teleportDestination;

        [SerializeField] Direction _facingDirection;

        /// <summary>
        /// Shared by all portals. Each successful use copies this portal's playerHouseNumberToSetTo
        /// into it, and house portals read it to find the saved spot.
        /// </summary>
        public static int playerHouseNumber = 0;
        int playerHouseNumberToSetTo = 0;

        [SerializeField] bool _requireMineCart;

        [SerializeField] bool _returnPortal;

        [SerializeField] bool _playerHousePortal;

        /// <summary>
        /// Every entry must be set true in either character or world progress. An empty list
        /// passes.
        /// </summary>
        [SerializeField] List<Progress> _progessChecks;

        [SerializeField] QuestAsset completedQuest;

        [SerializeField] string _cantEnterNotificiation;

        [SerializeField] string enterOverrideText;

        [SerializeField] bool hasRelationshipRequirement;

        [SerializeField] [ShowIf("hasRelationshipRequirement", true)]
        NPCRelationship npcRelationship;

        /// <summary>
        /// Hidden in the inspector and set through SetScene. The trigger does nothing if Unity
        /// cannot load this scene.
        /// </summary>
        [SerializeField] [HideInInspector] string sceneToLoadString;

        [SerializeField] bool hasOpenAndCloseTime;

        /// <summary>
        /// Compared with the whole hour only. Open 8 and close 18 means open from 8:00 through
        /// 17:59.
        /// </summary>
        [SerializeField] [ShowIf("hasOpenAndCloseTime", true)] float openTime = 8;
        [SerializeField] [ShowIf("hasOpenAndCloseTime", true)] float closeTime = 18;

        private bool _outOfRange;

        /// <summary>
        /// InteractionPoint reads this. A portal whose collider is a trigger cannot be interacted
        /// with and is used by walking in.
        /// </summary>
        Collider2D collider;

        static string _prevScene = "";
        static Vector2 _prevSpot;

        private void Awake()
        {
            collider = GetComponent<Collider2D>();
        }

        void OnTriggerEnter2D(Collider2D collider)
        {
            if (!Application.CanStreamedLevelBeLoaded(sceneToLoadString))
            {
                // scene doesnt exist
                return;
            }


            Player player = collider.GetComponent<Player>();
            // Only the owning local player, outside cutscenes, can use the trigger.
            if (collider.CompareTag("Player") && player && player.IsOwner && !Cutscene.Active)
            {
                if (!HasProgress())
                {
                    AudioManager.Instance.PlayAudio(SingletonBehaviour<Prefabs>.Instance.errorSound);
                    SingletonBehaviour<NotificationStack>.Instance.SendNotification(_cantEnterNotificiation);
                    return;
                }

                if (!IsOpen())
                {
                    AudioManager.Instance.PlayAudio(SingletonBehaviour<Prefabs>.Instance.errorSound);
                    SingletonBehaviour<NotificationStack>.Instance.SendNotification(_cantEnterNotificiation.IsNullOrWhitespace() ? "Sorry, this shop is closed" : _cantEnterNotificiation);
                    return;
                }

                // Passes when the portal accepts any direction or the player faces its direction.
                // North and South portals also accept the player's last north/south facing. For
                // example, a South portal accepts a player facing East whose last vertical facing
                // was South.
                if (!_usedPortal && (_facingDirection == Direction.Any || Player.Instance.facingDirection == _facingDirection || ((_facingDirection == Direction.South || _facingDirection == Direction.North) && Player.Instance.northSouthFacingDirection == _facingDirection)))
                {
                    if (!_requireMineCart || Player.Instance.InMineCart)
                    {
                        if (_playerHousePortal)
                        {
                            if (SingletonBehaviour<GameSave>.Instance.CurrentWorld.HousePortalSpots.TryGetValue(playerHouseNumber, out SerializedVector2 spot))
                            {
                                Vector2 newSpot = spot.ToVector2();
                                // A saved spot at x 270 or less is replaced by the same fixed
                                // position used when no spot is saved.
                                if (newSpot.x <= 270)
                                {
                                    newSpot = new Vector2(355.9167f, 124.1562f);
                                }
                                // The destination is shifted down by √2 (2^(1/2) ≈ 1.414) from the
                                // saved spot.
                                SingletonBehaviour<ScenePortalManager>.Instance.ChangeScene(newSpot + new Vector2(0,-Mathf.Pow(2,1.0f/2.0f)), sceneToLoadString);
                            }
                            else
                            {
                                SingletonBehaviour<ScenePortalManager>.Instance.ChangeScene(new Vector2(355.9167f, 124.1562f), "2playerfarm");
                            }

                        }
                        else if (_returnPortal && _prevScene != "")
                        {
                            SingletonBehaviour<ScenePortalManager>.Instance.ChangeScene(_prevSpot, _prevScene);
                        }
                        else
                        {
                            _prevScene = SceneManager.GetSceneByBuildIndex((int)ScenePortalManager.ActiveSceneIndex).name;
                            // The recorded return spot is 2.5 units below this portal.
                            _prevSpot = transform.position + Vector3.down * 2.5f;
                            SingletonBehaviour<ScenePortalManager>.Instance.ChangeScene(_teleportDestination, sceneToLoadString);
                        }

                        // Set after any trip from this branch, including house and return trips.
                        playerHouseNumber = playerHouseNumberToSetTo;

                    }
                }


            }
        }

        public void SetTeleportDestination(Vector2 destination)
        {
            _teleportDestination = destination;
        }

        public void UsePortal()
        {
            _usedPortal = true;
            DOVirtual.DelayedCall(1.0f, () =>
            {
                _usedPortal = false;
            });
        }

        protected void Update()
        {
            if (!Player.Instance)
            {
                return;
            }

            // Measures straight-line distance to the player each frame. More than 2 units counts
            // as out of range.
            _outOfRange = Mathf.Abs((Player.Instance.transform.position - transform.position).magnitude) > _maxDistance;
        }

        public void SetScene(string scene)
        {
            sceneToLoadString = scene;
        }

        public void SetPlayerHouseNumber(int number)
        {
            playerHouseNumberToSetTo = number;
        }

        /// <summary>
        /// Each progress ID is checked in character progress first, then world progress. Next, the
        /// quest asset's name must be a set character flag. Finally, the relationship must exist
        /// and be at least the required level.
        /// </summary>
        bool HasProgress()
        {
            foreach (Progress progress in _progessChecks)
            {
                if (SingletonBehaviour<GameSave>.Instance.TryGetProgressBoolCharacter(progress.progressID, out bool characterSet) && characterSet)
                {
                    // Pass
                }
                else if (SingletonBehaviour<GameSave>.Instance.TryGetProgressBoolWorld(progress.progressID, out bool worldSet) && worldSet)
                {
                }
                else
                {
                    return false;
                }
            }

            if (completedQuest != null && !SingletonBehaviour<GameSave>.Instance.GetProgressBoolCharacter(completedQuest.name))
            {
                return false;
            }

            if (hasRelationshipRequirement)
            {
                if (!SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Relationships.ContainsKey(npcRelationship.NPCname) || SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Relationships[npcRelationship.NPCname] < npcRelationship.relationship)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The hour must be at least openTime and below closeTime. An openTime later than closeTime
        /// gives a window that never opens.
        /// </summary>
        bool IsOpen()
        {
            if (hasOpenAndCloseTime)
            {
                if (SingletonBehaviour<DayCycle>.Instance.Time.Hour >= openTime && SingletonBehaviour<DayCycle>.Instance.Time.Hour < closeTime)
                {
                    return true;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks opening hours before progress, the reverse of the trigger's order. It skips the
        /// direction, mine cart, cooldown, house and return handling, and always goes to
        /// _teleportDestination.
        /// </summary>
        public void Interact(int interactType)
        {

            if (!IsOpen())
            {
                AudioManager.Instance.PlayAudio(SingletonBehaviour<Prefabs>.Instance.errorSound);
                // Prints openTime as-is and closeTime minus 12, so 8 and 18 read "Open from 8 am
                // to 6 pm".
                Player.Instance.PausePlayerWithDialogue("portal", "Open from " + (int)openTime + " am to " + (int)(closeTime - 12.0f) + " pm.");
                return;
            }

            if (!HasProgress())
            {
                AudioManager.Instance.PlayAudio(SingletonBehaviour<Prefabs>.Instance.errorSound);
                Player.Instance.PausePlayerWithDialogue("portal", _cantEnterNotificiation);
                return;
            }

            SingletonBehaviour<ScenePortalManager>.Instance.ChangeScene(_teleportDestination, sceneToLoadString);

            playerHouseNumber = playerHouseNumberToSetTo;

        }

        public void EndInteract(int interactType)
        {

        }

        public void Target()
        {

        }

        public void UnTarget()
        {

        }

        public Transform Transform => transform;

        /// <summary>
        /// The text falls back to "Enter" when no override is set. Interaction is refused for
        /// trigger portals and during cutscenes.
        /// </summary>
        public InteractionInfo InteractionPoint => new InteractionInfo
        {
            transform = transform,
            interactionPoint = transform.position + new Vector3(0.5f, -1.0f, -1.0f) + new Vector3(0, Constants.ONE_OVER_SQRT_TWO, -Constants.ONE_OVER_SQRT_TWO),
            interactionText = new List<string>
            {
                enterOverrideText.IsNullOrWhitespace() ? "Enter" : enterOverrideText
            },
            canInteract = !collider.isTrigger && !Cutscene.Active && !Cutscene.WithinMultipartCutscene
        };
    }

}
