/*
 * Bridges a local EnemyAI component and its replicated network object. Each frame a non-owner
 * copies the replicated values into the AI and its transform, while the owner writes its AI state
 * back, relying on the setters to send only changes. RPC handlers carry the enemy ID, damage dealt
 * on other peers, and ownership hand-off when the owner's enemy is disabled. Each handler defers
 * its work through MainThreadManager.Run so Unity objects are touched on the main thread.
 */
using BeardedManStudios.Forge.Networking;
using BeardedManStudios.Forge.Networking.Generated;
using BeardedManStudios.Forge.Networking.Unity;
using UnityEngine;

namespace Wish
{
    public class NetworkEnemy : EnemyBehavior
    {
        private EnemyAI enemy;
        private bool _initialized;

        /// <summary>
        /// Event hooks are attached only in multiplayer, so in single-player the AI triggers none
        /// of these sends.
        /// </summary>
        private void Awake()
        {
            enemy = GetComponent<EnemyAI>();

            if (GameManager.Multiplayer)
            {
                enemy.onSetID += x => SendNetworkInitialize();
                enemy.onReceiveDamage += SendReceiveDamage;
                enemy.onDisable += RequestTransferOwnership;
            }

            // The object survives scene loads; the scene it belongs to is carried in enemy.Scene
            // and the replicated sceneID.
            DontDestroyOnLoad(gameObject);
        }

        private void Update()
        {
            if (networkObject == null) return;

            // Initialize runs once, on the first frame where the network manager, the game manager
            // and a loaded world all exist.
            if (NetworkManager.Instance && !_initialized && SingletonBehaviour<GameManager>.Instance && SingletonBehaviour<GameSave>.Instance.CurrentWorld != null)
                Initialize();

            if (!enemy) return;

            // Ownership can change at runtime through TransferOwnership, so this flag is refreshed
            // every frame.
            enemy.IsOwner = networkObject.IsOwner;

            if (!networkObject.IsOwner)
            {
                // An unknown sceneID leaves enemy.Scene unchanged.
                if (SceneSettingsManager.Instance.sceneDictionary.ContainsKey(networkObject.sceneID))
                    enemy.Scene = SceneSettingsManager.Instance.sceneDictionary[networkObject.sceneID].sceneName;

                transform.position = networkObject.position;
                enemy.FacingDirection = (Direction)networkObject.facingDirection;
                enemy.targetVelocity = networkObject.velocity;
                enemy.SetAIState((AIState)networkObject.aiState);
                enemy.animation = networkObject.animation;
            }
            else
            {
                // There is no ContainsKey guard here, so enemy.Scene must be a key of
                // sceneIndexDictionary, and its index is truncated to a byte.
                networkObject.sceneID = (byte)SceneSettingsManager.Instance.sceneIndexDictionary[enemy.Scene];
                // Assigning every frame costs nothing on the wire when values are unchanged,
                // because each setter ignores equal values.
                networkObject.position = transform.position;
                networkObject.facingDirection = (byte)enemy.FacingDirection;
                networkObject.aiState = (byte)enemy.AIState;
                networkObject.velocity = enemy.targetVelocity;
                networkObject.animation = (byte)enemy.animation;
            }
        }

        private void OnDestroy()
        {
            networkObject?.Destroy();
        }

        public override void NetworkInitialize(RpcArgs args)
        {
            MainThreadManager.Run(() =>
            {
                // Reads the single ushort sent by SendNetworkInitialize.
                enemy.ID = args.GetNext<ushort>();
                Debug.Log("Received network initialize of enemy: " + enemy.ID);
                AI.onAIInitialized?.Invoke(enemy.ID, enemy);
            });
        }

        private void SendReceiveDamage(DamageInfo damageInfo)
        {
            // The argument order here must match the GetNext order in ReceiveDamage.
            networkObject.SendRpc(6, Receivers.OthersBuffered, damageInfo.damage, damageInfo.hitPoint, damageInfo.knockBack, (byte)damageInfo.damageType, damageInfo.stun, damageInfo.stun);
        }

        public override void ReceiveDamage(RpcArgs args)
        {
            MainThreadManager.Run(() =>
            {
                // Skips damage this peer sent itself. C# evaluates arguments left to right, so the
                // GetNext calls consume the RPC values in the order they were sent.
                if (args.Info.SendingPlayer != NetworkManager.Instance.Networker.Me)
                    enemy.SendDamage(args.GetNext<float>(), args.GetNext<Vector3>(), args.GetNext<float>(), (DamageType)args.GetNext<byte>(), args.GetNext<bool>(), args.GetNext<bool>(), false); 
            });
        }

        public void RequestTransferOwnership()
        {
            // Only the current owner asks the server to pick a new owner.
            if (networkObject.IsOwner)
                networkObject.SendRpc(7, Receivers.Server);
        }

        public override void TransferOwnership(RpcArgs args)
        {
            MainThreadManager.Run(() =>
            {
                // Gives ownership to the first player who is not the current owner and is in the
                // enemy's scene. For example, if the owner leaves scene 4 while another player is
                // in scene 4, that player takes over. If no player qualifies, the network object
                // is destroyed.
                foreach (var networkPlayer in SingletonBehaviour<NetworkGameManager>.Instance.networkPlayers.Values)
                {
                    if (networkObject.Owner != networkPlayer.networkObject.Owner && networkPlayer.CurrentScene == (byte)SceneSettingsManager.Instance.sceneIndexDictionary[enemy.Scene])
                    {
                        networkObject.AssignOwnership(networkPlayer.networkObject.Owner);
                        return;
                    }
                }
                networkObject.Destroy();
            });
        }

        public void SendNetworkInitialize()
        {
            Debug.Log("Sending network initialize of enemy: " + enemy.ID);
            // Sent buffered to all, so players who connect later also receive the ID.
            networkObject.SendRpc(5, Receivers.AllBuffered, enemy.ID);
        }

        protected void Initialize()
        {
            // Non-owners start at the replicated position before the per-frame copy in Update
            // takes over.
            if (!networkObject.IsOwner)
            {
                transform.position = networkObject.position;
                enemy.IsOwner = false;
            }
            else
            {
                enemy.IsOwner = true;
            }

            networkObject.UpdateInterval = 10;
            _initialized = true;
        }
    }
}
