/*
 * Runs the player's in-game UI: per-frame input toggles the inventory tabs, cooking panel and
 * borrowed external panels, and also drives the overnight screen until it completes. Panels are
 * opened and closed in pairs: OpenInventory with CloseInventory, and OpenUI with CloseExternalUI.
 * Each close hands any dragged item back to the player, saves the relevant inventory and raises
 * OnInventoryClosed. The action bar slides in and out through two tweens, gated by a shared
 * uiHidden flag. Exiting saves, fades the screen, unloads the world scene and calls ResetEvents,
 * which clears static hooks across the game so the next session starts without stale subscribers.
 */
using System;
using System.Collections.Generic;
using BeardedManStudios.Forge.Networking.Unity;
using ForgeSteamworksNETExample;
using QFSW.QC;
using Steamworks;
using TMPro;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;
using Sirenix.Utilities;

namespace Wish
{
    /// <summary>
    /// Update relies on canvas and playerInventory, which are only set by Initialize, so Initialize
    /// must run before this component does useful work.
    /// </summary>
    public class UIHandler : MonoBehaviour, IPlayerOwnerInitialized
    {
        /// <summary>
        /// Assigned in Initialize, not in Awake, so it stays null until the owning player has been
        /// initialized.
        /// </summary>
        public static UIHandler Instance;

        public GameObject _cookingUI;
        [SerializeField] private GameObject _inventoryUI;
        [SerializeField] private GameObject _craftingTableUI;
        /// <summary>
        /// Container that hosts whichever panel OpenUI has borrowed; the borrowed panel itself is
        /// tracked separately in externalUI.
        /// </summary>
        [SerializeField] private GameObject _externalUI;
        [SerializeField] private GameObject _wishBottle;
        [SerializeField] private RectTransform _actionBar;
        [SerializeField] private PlayerSettings _settings;
        [SerializeField] private GameObject _overnightUI;
        public Skills skills;
        public Map map;
        public Selector selector;

        private Canvas canvas;
        private PlayerInventory playerInventory;

        public GameObject ExternalUI => _externalUI;

        public Inventory ExternalInventory { get; set; }

        public static UnityAction OnInventoryClosed;
        public static UnityAction OnInventoryOpened;
        /// <summary>
        /// Cleared after every invocation in CompleteOvernightUI, so subscribers run for one night
        /// only and must subscribe again.
        /// </summary>
        public UnityAction OnCompleteOvernight;

        /// <summary>
        /// While true, both ShowActionBar and HideActionBar return immediately.
        /// </summary>
        private bool uiHidden = false;
        Tween hideTween;
        protected Tween hideActionBarTween;
        protected Tween showActionBarTween;

        private float timeStartedOvernight = 0f;
        /// <summary>
        /// Set back to false by ShowOvernightUI; while false, Update keeps polling for the end of
        /// the overnight screen.
        /// </summary>
        private bool completeOvernight = false;
        

        public static bool InventoryOpen
        {
            get
            {
                // Counts the inventory, the crafting table, the external container or the
                // currently borrowed panel; it returns false when no instance exists yet.
                if (Instance)
                    return (Instance._inventoryUI.activeInHierarchy || Instance._craftingTableUI.activeInHierarchy ||
                            (Instance._externalUI && Instance._externalUI.activeInHierarchy) ||
                            (Instance.externalUI && Instance.externalUI.activeInHierarchy));
                return false;
            }
        }

        private void Update()
        {
            // Nothing is handled until the local player exists.
            if (!Player.Instance) return;
            // Escape is resolved in priority order: close the console, else close the borrowed
            // panel, else close cooking and the inventory, else open the pause tab.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (QuantumConsole.Instance.IsActive)
                {
                    QuantumConsole.Instance.Deactivate();
                } else
                    if (uiOpen)
                    {
                        CloseExternalUI();
                    }
                    else if (_cookingUI.activeInHierarchy || _inventoryUI.activeInHierarchy)
                    {
                        _cookingUI.SetActive(false);
                        CloseInventory();
                    }
                    else
                        OpenInventory((int)InventoryTab.Pause);
            }

            // Hotkeys are ignored during cutscenes and while a borrowed panel is open. Pressing
            // the key for the tab already showing closes the whole inventory rather than switching
            // tabs.
            if (!Cutscene.Active && externalUI == null)
            {
                if (PlayerInput.GetButtonDown(Button.Inventory))
                {
                    if (_inventoryUI.activeInHierarchy)
                        CloseInventory();
                    else
                        OpenInventory((int)InventoryTab.Inventory);
                }

                if (PlayerInput.GetButtonDown(Button.Skills))
                {
                    if (playerInventory.IsSkillTreeOpen())
                        CloseInventory();
                    else
                    {
                        skills.EnablePanelWithAvailableSkillPoint();
                        OpenInventory((int)InventoryTab.SkillTree);
                    }
                }

                if (PlayerInput.GetButtonDown(Button.Quests))
                {
                    if (playerInventory.IsQuestLogOpen())
                        CloseInventory();
                    else
                        OpenInventory((int)InventoryTab.QuestList);
                }

                if (PlayerInput.GetButtonDown(Button.Map))
                {
                    if (playerInventory.IsMapOpen())
                        CloseInventory();
                    else
                        OpenInventory((int)InventoryTab.Map);
                }
            }

            // Input.anyKey is true while any key is held, so holding any key ends the overnight
            // screen just as pressing Continue does.
            if (PlayerInput.GetButtonDown(Button.Continue, true) || Input.anyKey)
            {
                if (_overnightUI.activeInHierarchy)
                    Player.Instance.CompleteOvernight = true;

                if (DialogueController.Instance.DialogueOnGoing && QuantumConsole.Instance.IsActive)
                    QuantumConsole.Instance.Deactivate();
            }

            // Polling happens every frame until CompleteOvernightUI sets completeOvernight.
            if (!completeOvernight)
            {
                // Forces completion after 30 seconds; with a start at 100s, the local flag is set
                // on the first frame after 130s.
                if (Time.time > timeStartedOvernight + 30f && _overnightUI.activeInHierarchy)
                    Player.Instance.CompleteOvernight = true;

                // Multiplayer completes when either every network player reports
                // completeOvernight, or the local player is done and 5 seconds have passed. For a
                // start at 100s with the local player done at 103s, the remote flags are still
                // checked until 105s.
                if (GameManager.Multiplayer)
                {
                    if (!Player.Instance.CompleteOvernight || Time.time < timeStartedOvernight + 5f)
                    {
                        foreach (NetworkPlayer player in SingletonBehaviour<NetworkGameManager>.Instance.networkPlayers.Values)
                        {
                            if (!player.networkObject.completeOvernight)
                                return;
                        }
                    }
                    
                    // Reached either because the 5-second local shortcut skipped the loop or
                    // because no network player returned early.
                    CompleteOvernightUI();
                    return;
                }

                // Single-player finishes on the same frame the local flag is set, with no minimum
                // delay.
                if (Player.Instance.CompleteOvernight)
                    CompleteOvernightUI();
            }
        }

        public void OpenCookingUI()
        {
            _cookingUI.SetActive(true);
        }

        public void CloseCookingUI()
        {
            _cookingUI.SetActive(false);
        }

        public void OpenCraftingTableUI()
        {
            _craftingTableUI.SetActive(true);
        }

        public void CloseCraftingTableUI()
        {
            _craftingTableUI.SetActive(false);
        }

        /// <summary>
        /// The index is passed straight to PlayerInventory.EnableInventory. Only panel 6 in
        /// single-player freezes time; any other open resets timeScale to 1, so switching away from
        /// it unpauses the game.
        /// </summary>
        public void OpenInventory(int majorPanel = 0)
        {
            _inventoryUI.SetActive(true);
            OnInventoryOpened?.Invoke();
            playerInventory.EnableInventory(majorPanel);
            if (majorPanel == 6 && !GameManager.Multiplayer) 
                Time.timeScale = 0f;
            else 
                Time.timeScale = 1f;
        }

        public void OpenSettings()
        {
        }

        public void CloseSettings()
        {
        }

        /// <summary>
        /// The dragged item is returned before saving so that the saved inventory includes it.
        /// timeScale is always restored, which undoes the pause set by OpenInventory.
        /// </summary>
        public void CloseInventory()
        {
            _inventoryUI.SetActive(false);
            DropAndAddCurrentItem();
            Player.Instance.PlayerInventory.SavePlayerInventory();
            OnInventoryClosed?.Invoke();
            AudioManager.Instance.PlayAudio(Prefabs.Instance.closeUISound, 0.25f);
            map.RetractMap();
            Time.timeScale = 1f;
        }

        /// <summary>
        /// Puts a dragged item back into the player's inventory with its amount, runs the icon's
        /// pointer-exit handling, then destroys the icon, so closing a panel mid-drag does not lose
        /// the item.
        /// </summary>
        private static void DropAndAddCurrentItem()
        {
            if (Inventory.CurrentItemIcon != null)
            {
                Player.Instance.Inventory.AddItem(Inventory.CurrentItemIcon.item, Inventory.CurrentItemIcon.amount);
                Inventory.CurrentItemIcon.OnPointerExit(null);
                Destroy(Inventory.CurrentItemIcon.gameObject);
            }
        }

        public void EnableWishBottle()
        {
            _wishBottle.SetActive(true);
        }

        public void DisableWishBottle()
        {
            _wishBottle.SetActive(false);
        }

        /// <summary>
        /// Registers the singleton, caches the sibling Canvas and PlayerInventory, and starts with
        /// the cooking and inventory panels hidden.
        /// </summary>
        public void Initialize()
        {
            Instance = this;
            Debug.Log("Initializing UI Handler");
            canvas = GetComponent<Canvas>();
            _cookingUI.SetActive(false);
            _inventoryUI.SetActive(false);
            playerInventory = GetComponent<PlayerInventory>();
            _settings.Initialize();
        }

        public void ShowAllUI(bool fast = false)
        {
            // The flag is cleared before ShowActionBar is called, because ShowActionBar returns
            // early while it is set.
            uiHidden = false;
            ShowActionBar(true);
            SingletonBehaviour<GameManager>.Instance?.EnableUI(fast);
        }

        public void HideAllUI(bool fast = false, bool gameManagerUI = true)
        {
            // HideActionBar is called before uiHidden is set, because it returns early once the
            // flag is true. With gameManagerUI false, the GameManager's UI stays visible.
            HideActionBar(true);
            uiHidden = true;
            if (gameManagerUI)
            {
                SingletonBehaviour<GameManager>.Instance?.DisableUI(fast);
            }
        }

        public void HideActionBar(bool animate)
        {
            // A finished hide tween is not cleared on completion, so repeated hides do nothing
            // until ShowActionBar resets hideActionBarTween.
            if (uiHidden || hideActionBarTween != null) return;
            showActionBarTween?.Kill();
            showActionBarTween = null;
            SingletonBehaviour<QuestTracker>.Instance?.SetTempVisible(false);
            if (animate)
            {
                // Slides the bar down to y = -75 over 0.5 seconds and deactivates it only once the
                // slide ends.
                hideActionBarTween = _actionBar.DOAnchorPos(new Vector2(0, -75), 0.5f)
                    .SetEase(Ease.OutExpo).OnComplete(() =>
                        {
                            _actionBar.gameObject.SetActive(false);
                        }
                    );
            }
            else
            {
                _actionBar.gameObject.SetActive(false);
            }
        }

        public void ShowActionBar(bool animate)
        {
            if (uiHidden) return;
            // Activating the bar and killing the hide tween prevents a pending OnComplete from
            // deactivating it again.
            _actionBar.gameObject.SetActive(true);
            hideActionBarTween?.Kill();
            hideActionBarTween = null;
            SingletonBehaviour<QuestTracker>.Instance?.SetToPlayerPrefVisible();
            if (animate)
            {
                showActionBarTween?.Kill();
                showActionBarTween = _actionBar.DOAnchorPos(Vector2.zero, 0.5f).SetEase(Ease.OutExpo);
            }
            else if (showActionBarTween != null)
            {
                _actionBar.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            }
        }

        /// <summary>
        /// Closes the inventory before fading out, which returns any dragged item. UnloadGame runs
        /// as the fade callback.
        /// </summary>
        public void ExitGame()
        {
            Time.timeScale = 1f;
            SingletonBehaviour<GameSave>.Instance.SaveGame();
            CloseInventory();
            SingletonBehaviour<ScenePortalManager>.Instance.ScreenFadeInOut(Color.black, 20f, UnloadGame);
        }
        
        /// <summary>
        /// Same as ExitGame but static and without closing the inventory.
        /// </summary>
        public static void ExitGameImmediate()
        {
            Time.timeScale = 1f;
            SingletonBehaviour<GameSave>.Instance.SaveGame();
            SingletonBehaviour<ScenePortalManager>.Instance.ScreenFadeInOut(Color.black, 20f, UnloadGame);
        }

        /// <summary>
        /// Marks the scene transition, disconnects networking if present, then unloads the active
        /// world scene asynchronously.
        /// </summary>
        public static void UnloadGame()
        {
            Time.timeScale = 1f;
            GameManager.SceneTransitioning = true;

            if (NetworkManager.Instance)
            {
                NetworkManager.Instance.Disconnect();
            }

            SceneManager.UnloadSceneAsync(ScenePortalManager.ActiveSceneIndex).completed += (AsyncOperation operation) =>
            {
                Scene scene = SharedManager.Instance.gameObject.scene;
                foreach (GameObject go in scene.GetRootGameObjects())
                {
                    // A root object is destroyed only when all four singletons exist and it is
                    // none of them; if any singleton is missing, nothing in the scene is
                    // destroyed.
                    if (SharedManager.Instance && go != SharedManager.Instance.gameObject &&
                        Player.Instance && go != Player.Instance.gameObject &&
                        MainThreadManager.Instance && go != MainThreadManager.Instance.gameObject &&
                        BMSLogger.Instance && go != BMSLogger.Instance.gameObject)
                    {
                        Destroy(go);
                    }
                }
                ResetEvents();
            };
        }

        
        /// <summary>
        /// Returns to scene 0, destroys the player and nulls static delegates so handlers from the
        /// finished session cannot fire in the next one. It also resets static flags, counters and
        /// input locks to their starting values.
        /// </summary>
        public static void ResetEvents()
        {
            SingletonBehaviour<GameSave>.Instance.LoadedWorld = null;

            // SceneManager.LoadScene in its default single mode replaces the loaded scenes; the
            // resets below still run within this same call.
            SceneManager.LoadScene(0);
            
            if (Player.Instance != null)
                Destroy(Player.Instance.gameObject);
            Player.OnEnterCombat = null;
            Player.OnExitCombat = null;
            Player.spell1Event = null;
            Player.spell2Event = null;
            Player.OnObtainedWeapon = null;
            Player.OnPlayerInitializedAsOwner = null;
            Player.onAirSkip = null;
            Player.onCompleteSleep = null;
            Player.useEvent = null;

            GameManager.onDecorationPlaced = null;
            GameManager.onDecorationMetaUpdated = null;
            GameManager.onDecorationDeleted = null;
            GameManager.onGameManagerInitialized = null;

            GameSave.onSetProgressBoolWorld = null;
            GameSave.onSetProgressFloatWorld = null;
            GameSave.onSetProgressIntWorld = null;
            GameSave.onSetProgressStringWorld = null;
            GameSave.onSetProgressBoolWorldFromRPC = null;
            GameSave.onSetProgressFloatWorldFromRPC = null;
            GameSave.onSetProgressStringWorldFromRPC = null;
            GameSave.onSetProgressIntWorldFromRPC = null;
            GameSave.onAddCoins = null;
            GameSave.onAddOrbs = null;
            GameSave.onAddTickets = null;

            Axe.onAxeHit = null;
            Pickaxe.onPickaxeHit = null;
            Hoe.onHoe = null;
            WateringCan.onWater = null;
            WateringCan.onWateringCanEmpty = null;
            WateringCan.onFillUpWateringCan = null;
            WateringCan.OverWaterSource = false;
            Seeds.onPlant = null;
            Crop.onCropWatered = null;

            FishingRod.winMiniGame = null;
            FishSpawnManager.CanSpawnFish = true;

            OnInventoryClosed = null;
            OnInventoryOpened = null;

            LiamWheat.onCutLiamWheat = null;
            AI.onAIInitialized = null;
            QuestList.OnAcceptQuest = null;

            AnimalSpawnItem.onCreateAnimal = null;
            PetSpawnItem.onCreatePet = null;
            NPCManager.onDeleteAnimal = null;
            NPCManager.onDeletePet = null;

            Pet.onPetEvent = null;
            Animal.onAnimalEvent = null;

            DayCycle.OnDayEnd = null;
            DayCycle.OnDayStart = null;
            DayCycle.OnHourChange = null;

            SingletonBehaviour<GameSave>.Instance.LoadedGame = false;
            SingletonBehaviour<ScenePortalManager>.Instance.FinishedLoadingGame = false;
            SingletonBehaviour<ScenePortalManager>.Instance.FinishedLoadingInitialScenes = false;
            ScenePortalManager.onLoadedWorld = null;
            ScenePortalManager.onLoadedScenes = null;
            ScenePortalManager.onLoadedScene = null;
            ScenePortalManager.onFinishLoadingDecorations = null;

            GameManager.SceneTransitioning = false;

            Cutscene.WithinMultipartCutscene = false;
            Cutscene.Active = false;
            Cutscene.InInstancedCustcene = false;

            CharacterData.onAddEXP = null;
            CharacterData.onLevelUp = null;
            
            // Fresh collections are assigned rather than cleared, dropping every input lock
            // registered during the session.
            PlayerInput.disableInputObjects = new HashSet<string>();
            PlayerInput.AllowArrowKeys = true;
            PlayerInput.AllowMovement = true;
            PlayerInput.DisabledButtons = new Dictionary<Button, HashSet<string>>();
            
            TileManager.onPlaceTile = null;
            TileManager.onFarm = null;
            TileManager.farmType = FarmType.Normal;

            Cart.currentRoom = 0;
            SkillNode.onSetSkillNode = null;
            Profession.multiplayerNodes = new Dictionary<int, int>();
            SteamworksMultiplayerMenu.selectedLobby = CSteamID.Nil;
            NetworkPlayer.onNetworkPlayerInitialized = null;

            ScenePortalSpot.playerHouseNumber = 0;
        }

        /// <summary>
        /// Raises the canvas sort order to 20 so the screen draws above canvases with lower orders.
        /// It also records the start time used by the 5- and 30-second checks, and re-arms polling
        /// in Update.
        /// </summary>
        public void ShowOvernightUI()
        {
            completeOvernight = false;
            canvas.sortingOrder = 20;
            _overnightUI.SetActive(true);
            timeStartedOvernight = Time.time;
        }

        /// <summary>
        /// Exceptions from OnCompleteOvernight subscribers are only logged, so the screen still
        /// closes, the delegate is cleared and the player finishes sleeping.
        /// </summary>
        public void CompleteOvernightUI()
        {
            if (canvas)
                canvas.sortingOrder = 0;
            _overnightUI.SetActive(false);
            try
            {
                OnCompleteOvernight?.Invoke();
            }
            catch (Exception ex)
            {
                Debug.Log(ex);
            }
            finally
            {
                OnCompleteOvernight = null;
            }

            completeOvernight = true;
            Player.Instance.FinishSleeping();
        }
        
        /// <summary>
        /// Only one borrowed panel can be open at a time; OpenUI ignores requests while this is
        /// true.
        /// </summary>
        protected bool uiOpen = false;
        
        protected Transform originalParent;
        protected GameObject externalUI;

        /// <summary>
        /// Moves the panel under the external container and resets its scale and position. The
        /// given parent is remembered so CloseExternalUI can put the panel back.
        /// </summary>
        public void OpenUI(GameObject ui, Transform parent)
        {
            if (uiOpen)
            {
                return;
            }

            ui.transform.SetParent(ExternalUI.transform);
            originalParent = parent;
            externalUI = ui;
            ExternalUI.SetActive(true);
            HideActionBar(true);
            ui.transform.localScale = Vector3.one;
            ui.transform.localPosition = Vector3.zero;
            ui.SetActive(true);
            ui.transform.DOUIOpen();
            uiOpen = true;
        }

        public void CloseExternalUI()
        {
            CloseExternalUI(externalUI);
        }

        /// <summary>
        /// Ignores any panel other than the one currently borrowed. A Chest found on the original
        /// parent or its ancestors is saved before the panel is returned to that parent.
        /// </summary>
        public void CloseExternalUI(GameObject ui)
        {
            if (!uiOpen || ui != externalUI) return;
            DropAndAddCurrentItem();

            Chest chest = originalParent.GetComponentInParent<Chest>();
            if (chest)
                chest.SaveInventory();

            externalUI.transform.SetParent(originalParent);
            ExternalUI.SetActive(false);
            ShowActionBar(true);
            externalUI.SetActive(false);
            externalUI = null;
            uiOpen = false;
            // Raises the same event as CloseInventory, so listeners cannot tell which kind of
            // panel closed.
            OnInventoryClosed?.Invoke();
            AudioManager.Instance.PlayAudio(Prefabs.Instance.closeUISound, 0.25f);
        }
    }
}
