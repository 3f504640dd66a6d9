/*
 * Drives the main menu: it switches which menu panel is visible, sets the single-player,
 * multiplayer and host flags on GameManager, and starts the game in a scene chosen from save
 * progress. Menu buttons call the public methods, and SetupButtons rewires the character confirm
 * button for whichever mode and role are set at the time. A new character is saved and then either
 * played at once, used to host through the Steam or native menu, or carried on to the connect
 * step. The Steam lobby selection is shared static state: HomeMenu clears it, and LoadConnectMenu
 * uses it to choose between showing the connect panel and joining straight away. Steam invites
 * arrive through a callback that switches to multiplayer and joins, first passing through
 * character selection if needed.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using QFSW.QC;
using BeardedManStudios.Forge.Networking;
using UnityEngine.Assertions;
using UnityEngine.UI;
using BeardedManStudios.Forge.Networking.Unity;
using Sirenix.OdinInspector;
using Steamworks;

namespace Wish
{
    public class MainMenuController : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so it points to whichever controller awoke last.
        /// </summary>
        public static MainMenuController Instance;

        #region Platform
        /// <summary>
        /// The inspector calls ChangePlatform when this value changes, so the native or Steam
        /// connect panel is swapped while editing as well as in Awake.
        /// </summary>
        [OnValueChanged("ChangePlatform")]
        public MultiplayerPlatform platform;
        #endregion

        #region Menus
        [Header("Menus")]
        public GameObject homeMenu;
        public GameObject singlePlayerMenu;
        public GameObject newCharacterMenu;
        public GameObject loadCharacterMenu;
        public GameObject multiplayerMenu;
        public GameObject connectMenu;
        public GameObject modeMenu;
        public GameObject optionsMenu;
        public GameObject patchNotes;

        /// <summary>
        /// These two panels are switched only by ChangePlatform; EnableMenu never touches them.
        /// </summary>
        public GameObject nativeConnectMenu;
        public GameObject steamConnectMenu;

        public GameObject lobbyMenu;
        #endregion

        public Player mainMenuPlayerController;
        public CharacterCreation characterCreation;
        public PlayerAnimationLayersMainMenu createCharacterAnimationLayers;
        public Transform playerList;
        public ForgeSteamworksNETExample.SteamworksMultiplayerMenu steamMenu;
        public MultiplayerMenu nativeMenu;

        public UnityEngine.UI.Button confirmCharacterButton;
        public UnityEngine.UI.Button backCharacterButton;

        public PlayerSettings settings;

        #region Steam
        private Callback<GameLobbyJoinRequested_t> gameLobbyJoinRequested;
        #endregion

        private void Awake()
        {
            // Instance is assigned before anything else so other code can reach the controller as
            // soon as it exists.
            Instance = this;

            HomeMenu();
            ChangePlatform();

            #region Steam
            gameLobbyJoinRequested = Callback<GameLobbyJoinRequested_t>.Create(OnGameLobbyJoinRequested);
            #endregion
        }

        private void Start()
        {
            settings.Initialize();
        }

        public void PlayGame()
        {
            // The menu's preview player is destroyed before the game scene starts.
            Destroy(mainMenuPlayerController.gameObject);

            GameSave.Instance.WriteCharacterToFile(false, false);

            CutsceneProgressManager.HandleCutsceneProgress();

            GameSave.Instance.SetProgressBoolCharacter("LuciaCutscene1", true);
            GameSave.Instance.SetProgressBoolCharacter("Slept", true);

            // Each DLC ownership check sets its matching character progress flag; without Steam
            // running, none of these flags are set here.
            if (SteamManager.Initialized)
            {
                Debug.Log("Checking for DLC...");
                if (SteamApps.BIsDlcInstalled(new AppId_t(1559320)))
                {
                    Debug.Log("Has baby dragon");
                    GameSave.Instance.SetProgressBoolCharacter("BabyDragon", true);
                }

                if (SteamApps.BIsDlcInstalled(new AppId_t(1667610)))
                {
                    Debug.Log("Has baby tiger");
                    GameSave.Instance.SetProgressBoolCharacter("BabyTiger", true);
                }

                if (SteamApps.BIsDlcInstalled(new AppId_t(1667600)))
                {
                    Debug.Log("Has withergate mask");
                    GameSave.Instance.SetProgressBoolCharacter("WithergateMask", true);
                }
                
                if (SteamApps.BIsDlcInstalled(new AppId_t(1667620)))
                {
                    Debug.Log("Has sun armor");
                    GameSave.Instance.SetProgressBoolCharacter("SunArmor", true);
                }
                
                if (SteamApps.BIsDlcInstalled(new AppId_t(1667660)))
                {
                    Debug.Log("Has gold record player");
                    GameSave.Instance.SetProgressBoolCharacter("GoldRecord", true);
                }
            }

            // intro cutscene
            if (!GameSave.Instance.GetProgressBoolCharacter("Intro"))
            {
                ScenePortalManager.Instance.StartGame(new Vector2( 76.83334f, 62.52002f), "TrainInterior", null);
            }
            // go to house if you have placed your house in single player
            else if (!GameManager.Multiplayer && GameSave.Instance.GetProgressBoolWorld("PlacedHouse"))
            {
                if (GameSave.Instance.GetProgressBoolWorld("Tier3House"))
                {
                    ScenePortalManager.Instance.StartGame(new Vector2(110.04167f, 62f), "Tier3House0", null);
                }
                else if (GameSave.Instance.GetProgressBoolWorld("Tier2House"))
                {
                    ScenePortalManager.Instance.StartGame(new Vector2(97.04167f, 31.14112f), "Tier2House0", null);
                }
                else
                {
                    ScenePortalManager.Instance.StartGame(new Vector2(48f, 68f), "Tier1House0", null);
                }
            }
            // otherwise go to the main farm
            else
            {
                ScenePortalManager.Instance.StartGame(new Vector2(355.9167f, 124.1562f), "2playerfarm", null);
            }
        }

        public void PlayGame(int characterIndex)
        {
            // The save is loaded before PlayGame, which writes the current character back to file.
            GameSave.Instance.LoadCharacter(characterIndex);
            PlayGame();
        }

        public void Host()
        {
            GameManager.Host = true;
            LoadSinglePlayerMenu();
        }

        public void Connect()
        {
            GameManager.Host = false;
            LoadSinglePlayerMenu();
        }

        public void HomeMenu()
        {
            // Clearing the selected lobby makes LoadConnectMenu show the connect panel later
            // instead of joining a lobby straight away.
            ForgeSteamworksNETExample.SteamworksMultiplayerMenu.selectedLobby = CSteamID.Nil;
            EnableMenu(homeMenu);
        }

        public void NewCharacterMenu()
        {
            EnableMenu(newCharacterMenu);
        }

        public void LoadCharacterMenu()
        {
            EnableMenu(loadCharacterMenu);
        }

        public void LoadMultiplayerMenu()
        {
            EnableMenu(multiplayerMenu);
        }

        public void LoadConnectMenu()
        {
            // When a lobby was already chosen, for example from a Steam invite, the connect panel
            // is skipped and the Steam menu joins that lobby.
            if (ForgeSteamworksNETExample.SteamworksMultiplayerMenu.selectedLobby == CSteamID.Nil)
            {
                EnableMenu(connectMenu);
            }
            else
            {
                steamMenu.ConnectToServer();
            }
        }

        public void LoadLobbyMenu()
        {
            EnableMenu(lobbyMenu);
        }

        public void LoadSinglePlayerMenu()
        {
            SetupButtons();
            EnableMenu(singlePlayerMenu);
        }

        public void LoadModeMenu()
        {
            EnableMenu(modeMenu);
        }

        public void LoadOptions()
        {
            EnableMenu(optionsMenu);
        }

        public void LoadPatchNotes()
        {
            EnableMenu(patchNotes);
        }

        /// <summary>
        /// disable all other menus and set the given one to enabled
        /// </summary>
        public void EnableMenu(GameObject menu)
        {
            // Each panel is compared to the argument, so exactly one listed panel stays active; a
            // GameObject not in this list leaves every panel hidden.
            homeMenu.SetActive(menu == homeMenu);
            newCharacterMenu.SetActive(menu == newCharacterMenu);
            loadCharacterMenu.SetActive(menu == loadCharacterMenu);
            connectMenu.SetActive(menu == connectMenu);
            lobbyMenu.SetActive(menu == lobbyMenu);
            singlePlayerMenu.SetActive(menu == singlePlayerMenu);
            modeMenu.SetActive(menu == modeMenu);
            multiplayerMenu.SetActive(menu == multiplayerMenu);
            optionsMenu.SetActive(menu == optionsMenu);
            patchNotes.SetActive(menu == patchNotes);
        }

        public void Exit()
        {
            Application.Quit();
        }

        private void ChangePlatform()
        {
            // Platform values other than Native and Steam leave both connect panels as they were.
            switch (platform)
            {
                case MultiplayerPlatform.Native:
                    nativeConnectMenu.SetActive(true);
                    steamConnectMenu.SetActive(false);
                    break;
                case MultiplayerPlatform.Steam:
                    nativeConnectMenu.SetActive(false);
                    steamConnectMenu.SetActive(true);
                    break;
            }
        }

        public void SetSinglePlayer()
        {
            GameManager.Multiplayer = false;
            // Single player always acts as host, while SetMultiplayer keeps whatever Host value
            // was set before.
            GameManager.Host = true;
            SetupButtons();
        }

        public void SetMultiplayer()
        {
            GameManager.Multiplayer = true;
            SetupButtons();
        }

        public void SetupButtons()
        {
            // Listeners added from code are cleared first so repeated calls do not stack several
            // handlers on one click.
            confirmCharacterButton.onClick.RemoveAllListeners();

            if (GameManager.Multiplayer)
            {
                if (GameManager.Host)
                {
                    confirmCharacterButton.onClick.AddListener(() => 
                    {
                        characterCreation.AddNewCharacter();
                        // Hosting starts only if no NetworkManager exists yet, so confirming again
                        // with one already running only adds the character.
                        if (!NetworkManager.Instance)
                        {
                            if (platform == MultiplayerPlatform.Steam)
                            {
                                steamMenu.HostServer();
                            }
                            else
                            {
                                nativeMenu.HostServer();
                            }
                        }
                    });
                }
                else
                {
                    confirmCharacterButton.onClick.AddListener(() => 
                    {
                        characterCreation.AddNewCharacter();
                        // The save at the last index is taken to be the character just added; with
                        // three saves after adding, index 2 is loaded.
                        GameSave.Instance.LoadCharacter(GameSave.Instance.Saves.Count - 1);
                        LoadConnectMenu();
                    });
                }
            }
            else
            {
                confirmCharacterButton.onClick.AddListener(() => 
                {
                    characterCreation.AddNewCharacter();
                    PlayGame(GameSave.Instance.Saves.Count - 1);
                });

                // The back button is made visible only in the single-player branch.
                backCharacterButton.gameObject.SetActive(true);
            }
        }

        public void SelectCharacter()
        {
            // Unlike the host confirm button, this path starts hosting without checking for an
            // existing NetworkManager.
            if (GameManager.Host)
            {
                if (platform == MultiplayerPlatform.Steam)
                {
                    steamMenu.HostServer();
                }
                else
                {
                    nativeMenu.HostServer();
                }
            }
            else
            {
                LoadConnectMenu();
            }
        }

        #region Steam
        // called when accepting invite to a multiplayer game
        private void OnGameLobbyJoinRequested(GameLobbyJoinRequested_t callback)
        {
            // Sets multiplayer mode and stores the invited lobby, so a later LoadConnectMenu joins
            // that lobby directly.
            SetMultiplayer();
            steamMenu.SetSelectedLobby(callback.m_steamIDLobby);

            // If the connect panel is already open, a character has been picked, so the lobby can
            // be joined at once.
            if (connectMenu.activeInHierarchy)
            {
                Debug.Log("Connecting to server from invite.");
                steamMenu.ConnectToServer();
            }
            else
            {
                Debug.Log("Connecting to Server from invite. Selecting character first.");
                // Connect marks this client as a non-host and opens character selection;
                // confirming there reaches LoadConnectMenu, which joins the stored lobby.
                Connect();
            }
        }
        #endregion
    }
}
