/*
 * Runs every transition the player sees: it fades a full-screen image step by step on fixed
 * updates, moves the player under cover of the fade, swaps the additively loaded area scene and
 * performs the first load of the game. StartGameRoutine loads the "Player" scene in single mode
 * and then the area additively, so the area sits at scene index 1, which ActiveSceneIndex,
 * ActiveSceneName and the scene swap all rely on. Scene changes set GameManager.SceneTransitioning
 * and add a "screenfade" pause object to the player, clearing both when done, and ChangeScene
 * refuses to start while the flag is set. After each area load, InitializeScene calls the scene's
 * IInitializeOnSceneLoad objects in ascending Order; before each unload, UnloadScene calls its
 * IDisableOnSceneUnload objects.
 */
using DG.Tweening;
using QFSW.QC;
using QFSW.QC.Actions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Wish
{
    /// <summary>
    /// The high execution order makes this component's Awake and OnEnable run after components with
    /// lower order, so the InitializeScene call in OnEnable comes after their setup.
    /// </summary>
    [DefaultExecutionOrder(10000)]
    public class ScenePortalManager : SingletonBehaviour<ScenePortalManager>
    {
        /// <summary>
        /// Set true only near the end of StartGameRoutine, once a world exists.
        /// </summary>
        public bool FinishedLoadingInitialScenes { get; set; }
        /// <summary>
        /// Set true by every InitializeScene call.
        /// </summary>
        public bool FinishedLoadingGame { get; set; }

        public Image screenFade;
        public TextMeshProUGUI loadingGameTMP;
        /// <summary>
        /// Read by LoadTextRoutine at the start of each dot cycle; StartGameRoutine changes it to
        /// report each loading stage.
        /// </summary>
        private string loadGameText = "Loading World";

        private BoolTimer portalCooldown;

        /// <summary>
        /// Raised after each additive area load, by both SceneChangeRoutine and StartGameRoutine.
        /// </summary>
        public static UnityAction onLoadedScene;
        /// <summary>
        /// Raised only at the end of SceneChangeRoutine, after the transition flag is cleared.
        /// </summary>
        public static UnityAction onFinishLoadingDecorations;
        /// <summary>
        /// Raised only by StartGameRoutine, once the player scene and the first area are both
        /// loaded.
        /// </summary>
        public static UnityAction onLoadedScenes;
        /// <summary>
        /// Raised only at the end of StartGameRoutine, after the player is placed and the world is
        /// set up.
        /// </summary>
        public static UnityAction onLoadedWorld;

        /// <summary>
        /// Holds only fades started through the three public ScreenFade methods, so a new one stops
        /// the last; teleports and scene changes run untracked.
        /// </summary>
        Coroutine sceneFadeRoutine;
        /// <summary>
        /// True only while the asynchronous load and unload operations of a scene change or game
        /// start are pending.
        /// </summary>
        public static bool LoadingScenes { get; private set; }

        /// <summary>
        /// Returns the build index of the area at scene index 1, or -1 when only one scene is
        /// loaded.
        /// </summary>
        public static short ActiveSceneIndex
        {
            get
            {
                if (SceneManager.sceneCount > 1)
                    return (short)SceneManager.GetSceneAt(1).buildIndex;

                return -1;
            }
        }

        /// <summary>
        /// Returns an empty string when no area is loaded; ChangeScene compares the requested name
        /// against this.
        /// </summary>
        public static string ActiveSceneName
        {
            get
            {
                if (SceneManager.sceneCount > 1)
                    return SceneManager.GetSceneAt(1).name;

                return "";
            }
        }

        /// <summary>
        /// Starts the endless label animation for the object's lifetime and hides the label until
        /// StartGameRoutine shows it.
        /// </summary>
        private void Awake()
        {
            StartCoroutine(LoadTextRoutine());
            loadingGameTMP.gameObject.SetActive(false);
        }
        /// <summary>
        /// Runs InitializeScene on every enable, not just the first.
        /// </summary>
        void OnEnable()
        {
            portalCooldown = gameObject.AddComponent<BoolTimer>().Constructor(false);

            InitializeScene();
        }

        IEnumerator DelayInitialize()
        {
            yield return null;
            InitializeScene();
        }

        public void Teleport(Vector2Int location)
        {
            // Converts a tile to a world point at the tile's centre with y scaled by
            // Constants.SQRT_TWO: tile (3, 4) becomes (3.5, 4.5 × Constants.SQRT_TWO).
            StartCoroutine(ScreenFadeCoroutine(new Vector2(location.x + 0.5f, (location.y + 0.5f) * Constants.SQRT_TWO), 18));
            portalCooldown.UpdateValue(0.5f, true);
        }

        /// <summary>
        /// Returns without doing anything when the scene can't be loaded or a transition is
        /// running. Names are compared trimmed and lowercased, so "Quarry " matches an active
        /// "quarry" and only moves the player without reloading.
        /// </summary>
        public void ChangeScene(Vector2 location, string sceneToLoad, UnityAction onComplete = null, UnityAction onFade = null, UnityAction onLoad = null, bool fadeInOut = true, float fadeMultiplier = 1f)
        {
            if (!Application.CanStreamedLevelBeLoaded(sceneToLoad) || GameManager.SceneTransitioning)
                return;

            if (sceneToLoad.Trim().ToLower().Equals(ActiveSceneName.Trim().ToLower()))
                StartCoroutine(SameSceneChangeRoutine(location, onComplete, onFade, onLoad, fadeInOut, fadeMultiplier));
            else
                StartCoroutine(SceneChangeRoutine(location, sceneToLoad, onComplete, onFade, onLoad, fadeInOut, fadeMultiplier));

            portalCooldown.UpdateValue(0.5f, true);
        }

        public void StartGame(Vector2 location, string sceneToLoad, UnityAction onComplete = null)
        {
            StartCoroutine(StartGameRoutine(location, sceneToLoad, onComplete));
        }

        public void Teleport(Vector2 location)
        {
            StartCoroutine(ScreenFadeCoroutine(location, 18));
            portalCooldown.UpdateValue(0.5f, true);
        }

        public void Teleport(Portal portal)
        {
            // Same tile-to-world conversion as the Vector2Int overload, applied to the portal's
            // location.
            StartCoroutine(ScreenFadeCoroutine(new Vector2(portal.location.x + 0.5f, (portal.location.y + 0.5f) * Constants.SQRT_TWO), 18));
            portalCooldown.UpdateValue(0.5f, true);
        }

        /// <summary>
        /// Takes alpha from 1 down to 0, uncovering the screen over frames + 1 fixed updates.
        /// </summary>
        public void ScreenFadeIn(Color color, float frames = 10, UnityAction onFadeComplete = null)
        {
            if (sceneFadeRoutine != null)
                StopCoroutine(sceneFadeRoutine);

            sceneFadeRoutine = StartCoroutine(ScreenFadeInCoroutine(color, frames, onFadeComplete));
        }

        /// <summary>
        /// Takes alpha from 0 up to 1, covering the screen.
        /// </summary>
        public void ScreenFadeOut(Color color, float frames = 10, UnityAction onFadeComplete = null)
        {
            if (sceneFadeRoutine != null)
                StopCoroutine(sceneFadeRoutine);

            sceneFadeRoutine = StartCoroutine(ScreenFadeOutCoroutine(color, frames, onFadeComplete));
        }

        public void ScreenFadeInOut(Color color, float frames = 20, UnityAction onFadeOutComplete = null, UnityAction onFadeInComplete = null)
        {
            if (sceneFadeRoutine != null)
                StopCoroutine(sceneFadeRoutine);

            sceneFadeRoutine = StartCoroutine(ScreenFadeCoroutine(color, frames, onFadeOutComplete, onFadeInComplete));
        }

        /// <summary>
        /// Each loop runs frames + 1 steps because i goes up to frames inclusive: with 18, alpha
        /// goes 0, 1/18 … 1, then back from 1 to 0, and the player is moved while the screen is
        /// fully black.
        /// </summary>
        IEnumerator ScreenFadeCoroutine(Vector2 playerDestination, float frames = 18, UnityAction onFadeComplete = null)
        {
            Player.Instance.AddPauseObject("screenfade");

            for (int i = 0; i <= frames; i++)
            {
                screenFade.color = new Color(0, 0, 0, i / frames);
                yield return new WaitForFixedUpdate();
            }

            Player.Instance.transform.position = playerDestination;

            for (int i = 0; i <= frames; i++)
            {
                screenFade.color = new Color(0, 0, 0, (frames - i) / frames);
                yield return new WaitForFixedUpdate();
            }

            Player.Instance.RemovePauseObject("screenfade");
        }

        /// <summary>
        /// Same cover-and-uncover as the teleport fade in any colour, calling onFadeComplete at
        /// full cover and onFadeInComplete after the pause is lifted; the player checks let it run
        /// when no player exists.
        /// </summary>
        IEnumerator ScreenFadeCoroutine(Color color, float frames = 18, UnityAction onFadeComplete = null, UnityAction onFadeInComplete = null)
        {
            if (Player.Instance)
                Player.Instance.AddPauseObject("screenfade");

            for (int i = 0; i <= frames; i++)
            {
                screenFade.color = new Color(color.r, color.g, color.b, i / frames);
                yield return new WaitForFixedUpdate();
            }

            onFadeComplete?.Invoke();

            for (int i = 0; i <= frames; i++)
            {
                screenFade.color = new Color(color.r, color.g, color.b, (frames - i) / frames);
                yield return new WaitForFixedUpdate();
            }


            if (Player.Instance)
                Player.Instance.RemovePauseObject("screenfade");

            onFadeInComplete?.Invoke();
        }

        /// <summary>
        /// Callback runs once the screen is clear, just before the pause is lifted.
        /// </summary>
        IEnumerator ScreenFadeInCoroutine(Color color, float frames = 18, UnityAction onFadeComplete = null)
        {
            if (Player.Instance)
                Player.Instance.AddPauseObject("screenfade");

            for (int i = 0; i <= frames; i++)
            {
                screenFade.color = new Color(color.r, color.g, color.b, (frames - i) / frames);
                yield return new WaitForFixedUpdate();
            }

            onFadeComplete?.Invoke();

            if (Player.Instance)
                Player.Instance.RemovePauseObject("screenfade");
        }

        IEnumerator ScreenFadeOutCoroutine(Color color, float frames = 18, UnityAction onFadeComplete = null)
        {
            if (Player.Instance)
                Player.Instance.AddPauseObject("screenfade");

            for (int i = 0; i <= frames; i++)
            {
                screenFade.color = new Color(color.r, color.g, color.b, i / frames);
                yield return new WaitForFixedUpdate();
            }

            onFadeComplete?.Invoke();

            if (Player.Instance)
                Player.Instance.RemovePauseObject("screenfade");
        }

        /// <summary>
        /// Full area swap: fade to black, save, disable outgoing objects, unload the old area and
        /// load the new one additively, re-initialize, place the player, then fade back.
        /// </summary>
        IEnumerator SceneChangeRoutine(Vector2 playerDestination, string sceneToLoad, UnityAction onComplete = null, UnityAction onFade = null, UnityAction onLoad = null, bool fadeInOut = true, float fadeMultiplier = 1f)
        {
            GameManager.SceneTransitioning = true;
            // Keeps the player alive while the area scene holding other objects is unloaded.
            DontDestroyOnLoad(Player.Instance.gameObject);

            Debug.Log("Changing to " + sceneToLoad);

            // Fade length scales with fadeMultiplier: 0.5 gives 9, so 10 fixed steps each way;
            // 1.25 gives 22.5, where the loop stops at alpha 22/22.5.
            float frames = 18 * fadeMultiplier;

            Player.Instance.AddPauseObject("screenfade");

            if (fadeInOut)
            {
                for (int i = 0; i <= frames; i++)
                {
                    screenFade.color = new Color(0, 0, 0, i / frames);
                    yield return new WaitForFixedUpdate();
                }
            }

            // Forcing full opacity covers both the fadeInOut = false case and non-whole frame
            // counts before the swap happens.
            screenFade.color = new Color(0, 0, 0, 1);

            // Saved before the old area is unloaded, so its current state is written.
            GameSave.Instance.SaveGame();

            onFade?.Invoke();

            UnloadScene();

            // Additional steps for minecart
            bool wasInMinecart = false;
            bool minecartGoingNorth = false;
            // A player riding a cart is detached and made a root object, since DontDestroyOnLoad
            // only keeps root objects; the mine-map position replaces the destination only when
            // the lookup returns a value.
            if (Player.Instance.InMineCart)
            {
                minecartGoingNorth = Player.Instance.MineCart.GoingNorth;
                Player.Instance.MineCart.UnParentCart();
                Player.Instance.transform.SetParent(null, true);
                DontDestroyOnLoad(Player.Instance.gameObject);
                wasInMinecart = true;

                Vector2? minePosition = GetPlayerDestinationForMineMap(minecartGoingNorth, sceneToLoad);
                if (minePosition.HasValue)
                    playerDestination = minePosition.Value;
            }

            LoadingScenes = true;
            // All three operations run at once; the loop waits for every one that was started, and
            // the null checks skip any that was not.
            AsyncOperation unload = SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(1).name);
            AsyncOperation load = SceneManager.LoadSceneAsync(sceneToLoad, LoadSceneMode.Additive);
            AsyncOperation unloadResources = Resources.UnloadUnusedAssets();

            while ((unload != null && !unload.isDone) || (load != null && !load.isDone) || (unloadResources != null && !unloadResources.isDone))
                yield return null;

            // The new area becomes index 1 once the old one is gone; making it active means
            // objects created afterwards are placed in it.
            SceneManager.SetActiveScene(SceneManager.GetSceneAt(1));

            onLoadedScene?.Invoke();

            LoadingScenes = false;

            // Subscribed once: the new area's GameManager loads its saved decorations when it starts.
            GameManager.onGameManagerInitialized -= GameSave.Instance.LoadDecorations;
            GameManager.onGameManagerInitialized += GameSave.Instance.LoadDecorations;
            // Initializers run first, then farming, tile and foliage data are loaded for the new
            // area.
            InitializeScene();
            GameSave.Instance.LoadFarmingInfo();
            GameSave.Instance.LoadTileInfo();
            FoliageManager.Instance.InitializeFoliage();

            Player.Instance.SetPosition(playerDestination);
            if (Player.Instance.InMineCart)
                Player.Instance.MineCart.transform.position = playerDestination;

            // Pair the player with a cart in the new scene
            if (wasInMinecart)
            {
                // Pairs with the first cart found, ending its ride at the destination with a
                // second point 15 units north or 6 south, depending on the direction recorded
                // earlier.
                Cart cart = FindObjectOfType<Cart>();
                if (cart)
                {
                    cart.EndRide(playerDestination, playerDestination +
                        new Vector2(0, minecartGoingNorth ? 15 : -6));
                }
            }

            // onLoad runs with the player already placed and the screen still covered.
            onLoad?.Invoke();

            if (fadeInOut)
            {
                for (int i = 0; i <= frames; i++)
                {
                    screenFade.color = new Color(0, 0, 0, (frames - i) / frames);
                    yield return new WaitForFixedUpdate();
                }
            }

            screenFade.color = new Color(0, 0, 0, 0);

            Player.Instance.RemovePauseObject("screenfade");

            // The flag is cleared before the last callbacks, so onComplete may start another
            // ChangeScene.
            GameManager.SceneTransitioning = false;
            onFinishLoadingDecorations?.Invoke();
            onComplete?.Invoke();
        }

        /// <summary>
        /// Same fade and pause handling as a full change, but with no save, unload, load, minecart
        /// handling or re-initialization: only the player is moved.
        /// </summary>
        IEnumerator SameSceneChangeRoutine(Vector2 playerDestination, UnityAction onComplete = null, UnityAction onFade = null, UnityAction onLoad = null, bool fadeInOut = true, float fadeMultiplier = 1f)
        {
            GameManager.SceneTransitioning = true;
            DontDestroyOnLoad(Player.Instance.gameObject);

            float frames = 18 * fadeMultiplier;

            Player.Instance.AddPauseObject("screenfade");

            if (fadeInOut)
            {
                for (int i = 0; i <= frames; i++)
                {
                    screenFade.color = new Color(0, 0, 0, i / frames);
                    yield return new WaitForFixedUpdate();
                }
            }

            screenFade.color = new Color(0, 0, 0, 1);

            onFade?.Invoke();

            Player.Instance.SetPosition(playerDestination);

            onLoad?.Invoke();


            if (fadeInOut)
            {
                for (int i = 0; i <= frames; i++)
                {
                    screenFade.color = new Color(0, 0, 0, (frames - i) / frames);
                    yield return new WaitForFixedUpdate();
                }
            }

            screenFade.color = new Color(0, 0, 0, 0);

            Player.Instance.RemovePauseObject("screenfade");

            GameManager.SceneTransitioning = false;
            onComplete?.Invoke();
        }

        /// <summary>
        /// First load: the screen is black at once, the player scene replaces everything, the area
        /// is added, and the routine then waits for a world before placing the player and fading
        /// in.
        /// </summary>
        IEnumerator StartGameRoutine(Vector2 playerDestination, string sceneToLoad, UnityAction onComplete = null)
        {
            GameManager.SceneTransitioning = true;

            screenFade.color = new Color(0, 0, 0, 1);

            loadingGameTMP.gameObject.SetActive(true);

            loadGameText = "Loading Scenes";

            LoadingScenes = true;
            AsyncOperation unload = SceneManager.UnloadSceneAsync(SceneManager.GetActiveScene());
            AsyncOperation load = SceneManager.LoadSceneAsync("Player");
            AsyncOperation unloadResources = Resources.UnloadUnusedAssets();

            while ((unload != null && !unload.isDone) || (load != null && !load.isDone) || (unloadResources != null && !unloadResources.isDone))
                yield return null;

            AsyncOperation loadScene = SceneManager.LoadSceneAsync(sceneToLoad, LoadSceneMode.Additive);

            while (loadScene != null && !loadScene.isDone)
                yield return null;

            onLoadedScenes?.Invoke();
            onLoadedScene?.Invoke();

            // Waits one frame after the load events before checking for a world.
            yield return null;

            Debug.Log("Loaded scenes at :" + Time.time);

            if (GameManager.Multiplayer)
                loadGameText = "Loading World from Host";

            float connectTime = Time.time;
            // After 10 seconds without a world the text changes; after 11 the game is unloaded, the
            // screen cleared and the start given up.
            while (GameSave.Instance.CurrentWorld == null)
            {
                if (Time.time - connectTime > 10)
                    loadGameText = "Could not connect";

                if (Time.time - connectTime > 10 + 1)
                {
                    Debug.Log("Exiting connection screen");

                    // Reset game
                    GameManager.SceneTransitioning = false;
                    UIHandler.UnloadGame();
                    loadingGameTMP.gameObject.SetActive(false);
                    // Gives up by uncovering over 11 fixed steps, from alpha 1 to 0 in tenths.
                    for (int i = 0; i <= 10; i++)
                    {
                        screenFade.color = new Color(0, 0, 0, (10 - i) / 10f);
                        yield return new WaitForFixedUpdate();
                    }
                    yield break;
                }

                yield return null;
            }

            Debug.Log("Finished loading world at :" + Time.time);

            SceneManager.SetActiveScene(SceneManager.GetSceneAt(1));
            LoadingScenes = false;

            yield return null;

            // Unlike a normal scene change, onComplete runs here before InitializeScene.
            onComplete?.Invoke();

            InitializeScene();
            FinishedLoadingInitialScenes = true;

            yield return null;

            // Wait until player has loaded
            while (Player.Instance == null)
                yield return null;

            Player.Instance.SetPosition(playerDestination);

            // World setup runs only while the saved world flag "setupworld" is false.
            if (!GameSave.Instance.GetProgressBoolWorld("setupworld"))
                WorldController.Instance.SetupWorld();

            WorldController.SetPrePlacedDecorationsForMissingScenes();

            GameManager.SceneTransitioning = false;
            onLoadedWorld?.Invoke();

            loadingGameTMP.gameObject.SetActive(false);
            // 100 frames gives 101 fixed steps, about 2 s at Unity's default 0.02 s fixed step.
            ScreenFadeIn(Color.black, 100);
        }

        /// <summary>
        /// The dot is added right after the base text is set, with no wait between, so the label
        /// cycles "Loading World.", "..", "..." every 0.75 s and picks up any new loadGameText on
        /// the next cycle.
        /// </summary>
        IEnumerator LoadTextRoutine()
        {
            while (true)
            {
                loadingGameTMP.text = loadGameText;
                for (int i = 0; i < 3; i++)
                {
                    loadingGameTMP.text = loadingGameTMP.text + ".";
                    yield return new WaitForSeconds(0.75f);
                }
            }
        }

        /// <summary>
        /// Returns a fixed destination for each mine map and direction. Names not listed fall to
        /// the default, which still applies only when no case matches despite its place in the
        /// switch. "Quarry" going north breaks out to null, so the caller keeps its original
        /// destination.
        /// </summary>
        Vector2? GetPlayerDestinationForMineMap(bool goingNorth, string mapName)
        {
            switch (mapName)
            {
                case "Quarry":
                    if (!goingNorth)
                        return new Vector2(97.875f, 110.43f);
                    break;
                default:
                    return goingNorth ? new Vector2(24.875f, 9.0710678f) : new Vector2(24.875f, 30.0555111f);
                case "Mines3":
                case "Mines16":
                case "Mines21":
                case "Mines34":
                case "Mines41":
                    return goingNorth ? new Vector2(94.875f, 79.19249f) :
                        new Vector2(94.875f, 100.1769f);
                case "Mines4":
                case "Mines12":
                case "Mines27":
                case "Mines37":
                case "Mines49":
                    return goingNorth ? new Vector2(167.875f, 23.2132f) :
                        new Vector2(167.875f, 44.19764f);
                case "Mines6":
                case "Mines18":
                case "Mines29":
                case "Mines33":
                case "Mines43":
                    return goingNorth ? new Vector2(24 * 5 + 4.875f, 115.1371f) :
                        new Vector2(24 * 5 + 4.875f, 136.1215f);
                case "Mines8":
                case "Mines9":
                case "Mines13":
                case "Mines17":
                case "Mines22":
                case "Mines24":
                case "Mines31":
                case "Mines38":
                case "Mines44":
                case "Mines48":
                    return goingNorth ? new Vector2(24 * 5 + 4.875f, 150.4924f) :
                        new Vector2(24 * 5 + 4.875f, 171.4769f);
            }

            return null;
        }

        public void InitializeScene()
        {
            // OrderBy is stable and ascending, so an initializer with Order 10 runs after those
            // with lower values, and equal orders keep the order Find returns them in.
            var initializers = Utilities.Find<IInitializeOnSceneLoad>().OrderBy(load => load.Order);
            foreach (var load in initializers)
                load.Initialize();

            FinishedLoadingGame = true;
        }

        public void UnloadScene()
        {
            // Each Disable is wrapped separately, so one that throws is logged and the rest still
            // run.
            var disabledOnSceneLoads = Utilities.Find<IDisableOnSceneUnload>().OrderBy(load => load.Order);
            foreach (var load in disabledOnSceneLoads)
            {
                try
                {
                    load.Disable();
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex);
                }
            }
        }
    }
}
