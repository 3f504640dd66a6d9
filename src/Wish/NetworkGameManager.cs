/*
 * Sets up the player for either an offline scene or a Forge networked session. Offline, Awake
 * attaches a scene or spawned player to GameManager initialization and then removes this
 * component. Online, Start subscribes to Forge events, the server spawns the world, and each peer
 * instantiates its own player. ObjectInitialized records each player network object by network id
 * in the two dictionaries and drops it when the object is destroyed. The accept and RPC forwarders
 * rely on the local NetworkPlayer that Start creates.
 */
using BeardedManStudios.Forge.Networking;
using BeardedManStudios.Forge.Networking.Unity;
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    public class NetworkGameManager : SingletonBehaviour<NetworkGameManager>
    {        
        public Player player;
        /// <summary>
        /// Kept in step with networkPlayers: both are written and removed under the same NetworkId
        /// on the main thread.
        /// </summary>
        public Dictionary<uint, Player> players= new Dictionary<uint, Player>();
        public Dictionary<uint, NetworkPlayer> networkPlayers = new Dictionary<uint, NetworkPlayer>();
        /// <summary>
        /// Goes up once per registered player object and down when that object is destroyed; it is
        /// only logged.
        /// </summary>
        private int playerCount;
        private NetworkPlayer playerBehavior;

        void Awake()
        {
            players.Clear();
            networkPlayers.Clear();
            // Check if Forge can find a NetworkManager
            if (NetworkManager.Instance == null && Player.Instance == null && GameManager.Multiplayer == false)
            {
                Debug.Log("Finding scene player");
                Player scenePlayer = FindObjectOfType<Player>();
                // If we find a scene object for player, setup that scene object
                if (scenePlayer)
                {
                    // The player is set up only once GameManager raises its event; the lambda
                    // captures the player, so it still runs after this component is destroyed
                    // below.
                    GameManager.onGameManagerInitialized += () =>
                    {
                        scenePlayer.InitializeAsOwner(true);
                    };
                }                
                else
                {
                    // If we dont find an initialized player, instantiate one
                    Player newPlayer = Instantiate(player);
                    GameManager.onGameManagerInitialized += () =>
                    {
                        newPlayer.InitializeAsOwner(true);
                    };
                }                
                // Removes only this component, not its GameObject, so Start never runs in the
                // offline case.
                Destroy(this);
            }
            else
            {
                // Keeps the dictionaries and event subscriptions alive across scene loads.
                DontDestroyOnLoad(gameObject);
            }
        }

        void Start()
        {
            if (!NetworkManager.Instance)
                return;

            NetworkManager.Instance.objectInitialized += ObjectInitialized;
            Debug.Log("Initializing Network Game Manager");
            // Only the server accepts players and creates the world; a client instead watches for
            // losing its connection.
            if (NetworkManager.Instance.Networker is IServer){
                NetworkManager.Instance.Networker.playerAccepted += PlayerAccepted;
                NetworkManager.Instance.InstantiateWorld();                
            }else{
                NetworkManager.Instance.Networker.disconnected += DisconnectedFromServer;
            }

            // Instantiate the local player
            playerBehavior = (NetworkPlayer)NetworkManager.Instance.InstantiatePlayer(0, new Vector3(48,68));
            playerBehavior.SetupLoadingEvents();
        }            

        private void DisconnectedFromServer(NetWorker sender) {
            if (NetworkManager.Instance) {
                NetworkManager.Instance.Networker.disconnected -= DisconnectedFromServer;
            }
            // Forge raises network events off Unity's main thread, so the exit is queued through
            // MainThreadManager.
            MainThreadManager.Run(UIHandler.ExitGameImmediate);
        }

        void ObjectInitialized(INetworkBehavior behavior, NetworkObject obj)
        {
            // Check if we are initializing a PlayerNetworkObject
            if (obj is BeardedManStudios.Forge.Networking.Generated.PlayerNetworkObject)
            {
            // If so, add the player to our list of players,
            // check if the player is owner or client, and run initialization code accordingly
            // Remove the player from the list when they disconnect
            MainThreadManager.Run(() =>
            {
                playerCount++;
                Player player = ((BeardedManStudios.Forge.Networking.Generated.PlayerBehavior)obj.AttachedBehavior).GetComponent<Player>();
                // The owned player is not initialized here; only remote copies get client setup.
                if (!obj.IsOwner)
                {
                    player.InitializeAsClient();
                }
                // The indexer overwrites any entry already stored under the same id instead of
                // throwing.
                players[obj.NetworkId] = player;
                NetworkPlayer playerBehavior = (NetworkPlayer)obj.AttachedBehavior;
                networkPlayers[obj.NetworkId] = playerBehavior;
                obj.onDestroy += (sender) => {
                    MainThreadManager.Run(() => {
                        players.Remove(obj.NetworkId);
                        networkPlayers.Remove(obj.NetworkId);
                        playerCount--;
                    });
                };
                if (NetworkManager.Instance.Networker is IServer)
                {
                    // On the server, an owner's disconnect destroys the object, which fires the
                    // onDestroy handler above to clear both dictionaries.
                    obj.Owner.disconnected += (sender) => {
                        obj.Destroy();
                    };
                }
                Debug.Log("Player Count " + playerCount);

            }, MainThreadManager.UpdateType.FixedUpdate);
            }
        }

        #region RPCs
            /// <summary>
            /// Subscribed in Start only on the server, and needs playerBehavior to exist.
            /// </summary>
            void PlayerAccepted(NetworkingPlayer player, NetWorker sender) {
                playerBehavior.PlayerAccepted(player, sender);
            }

            public void WorldData(RpcArgs args){
                playerBehavior.WorldData(args);
            }

            public void PlaceDecoration(RpcArgs args){
                playerBehavior.PlaceDecoration(args);
            }
        #endregion

        #region Helpers      
            /// <summary>
            /// Expects the id to be registered in NetworkObjects. Unity's GetComponent returns null
            /// if T is missing from that object.
            /// </summary>
            public static T FindByID<T>(uint targetNetworkId){
                return ((NetworkBehavior)NetworkManager.Instance.Networker.NetworkObjects[targetNetworkId].AttachedBehavior).gameObject.GetComponent<T>();
            }
        #endregion
    }
}
