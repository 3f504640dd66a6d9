/*
 * Connects one player avatar to the Forge network. The owning client writes its Player state into
 * networkObject fields every frame and sends RPCs when local game events fire; every other peer
 * reads those fields and RPCs back into its copy of that Player. Update drives the flow: it calls
 * Initialize once the network manager, game manager, current world and initial scenes are ready,
 * and Initialize subscribes the owner's Send methods to game events. Each Send method packs its
 * arguments in a fixed order, and the matching handler reads them back with GetNext in that same
 * order, usually inside an action queued for the main thread's FixedUpdate. Joining is a
 * handshake: a client that finished loading its scenes sends LoadedScene to the host, which
 * returns a filtered copy of the world, and a client that loaded the world sends LoadedWorld,
 * which every other peer answers with its own player data.
 */
using BeardedManStudios.Forge.Networking;
using BeardedManStudios.Forge.Networking.Unity;
using UnityEngine;
using UnityEngine.Events;
using BeardedManStudios.Forge.Networking.Generated;
using ZeroFormatter;
using DG.Tweening;
using System.Linq;
using QFSW.QC;
using Steamworks;

namespace Wish
{
    public class NetworkPlayer : PlayerBehavior
    {
        /// <summary>
        /// Scene index last reported for this avatar. It starts at -1 and is also -1 while the
        /// owner is in an instanced cutscene or a mine cart. Remote copies show their graphics only
        /// when it is above 0 and equals the local active scene, and the server multiplies it by
        /// 100 to form the proximity z coordinate.
        /// </summary>
        public short CurrentScene { get; private set; } = -1;
        private Player _player;
        /// <summary>
        /// Set at the end of Initialize so Update runs it exactly once. It stays false while any
        /// readiness check in Update fails, so Initialize can run many frames after Start.
        /// </summary>
        private bool _initialized;
        public Player Player => _player;
        /// <summary>
        /// Static hook raised half a second after the locally owned avatar finishes Initialize. The
        /// remote-copy branch of Initialize never raises it.
        /// </summary>
        public static UnityAction onNetworkPlayerInitialized;

        /// <summary>
        /// RPC identifiers passed to SendRpc. Each Send method uses the constant whose handler has
        /// the matching name, so RpcAxeHit travels from SendAxeHit to AxeHit, and
        /// SendPlayerStyleData both sends and receives RpcSendPlayerStyleData. Every peer must use
        /// the same numbers for these pairs to line up.
        /// </summary>
        private const byte RpcSendPlayerStyleData = 5;
        private const byte RpcSendUseItem = 6;
        private const byte RpcWorldData = 7;
        private const byte RpcPlaceDecoration = 8;
        private const byte RpcDeleteDecoration = 9;
        private const byte RpcFarmTile = 10;
        private const byte RpcAxeHit = 11;
        private const byte RpcPickaxeHit = 12;
        private const byte RpcShakeTree = 13;
        private const byte RpcFlashJump = 14;
        private const byte RpcSpawnPet = 15;
        private const byte RpcLoadedWorld = 16;
        private const byte RpcLoadedScene = 17;
        private const byte RpcUpdateDecorationMeta = 18;
        private const byte RpcMount = 19;
        private const byte RpcChatMessage = 20;
        private const byte RpcCreateAnimal = 21;
        private const byte RpcDeleteAnimal = 22;
        private const byte RpcCreatePet = 23;
        private const byte RpcDeletePet = 24;
        private const byte RpcUpdateUseItem = 25;
        private const byte RpcUpdateSceneID = 26;
        private const byte RpcSetRace = 27;
        private const byte RpcSpell1 = 28;
        private const byte RpcSpell2 = 29;
        private const byte RpcUpdateSpell1 = 30;
        private const byte RpcUpdateSpell2 = 31;
        private const byte RpcPlaceTile = 32;
        private const byte RpcSkillNodeActive = 33;
        private const byte RpcPetEvent = 34;
        private const byte RpcAnimalEvent = 35;

        void Start()
        {
            // Update skips all state sync while _player is unset, so nothing is copied to or from
            // the network before this lookup runs.
            _player = GetComponent<Player>();
        }

        protected override void NetworkStart()
        {
            base.NetworkStart();
            // Radius used for OthersProximity sends. Because UpdatePlayerProximityOnServer puts
            // the scene in z at 100 units per index, players in different scenes are always more
            // than 90 apart, so proximity RPCs reach only players in the same scene who are also
            // close in x and y.
            networkObject.Networker.ProximityDistance = 90;
        }

        /// <summary>
        /// Initialize does not call this, so the LoadedScene and LoadedWorld handshakes start only
        /// when something else calls it. Calling it twice adds each handler twice, and each load
        /// event then sends its messages twice.
        /// </summary>
        public void SetupLoadingEvents()
        {
            ScenePortalManager.onLoadedScenes += SendLoadedScene;
            ScenePortalManager.onLoadedWorld += SendLoadedWorld;
        }
        /// <summary>
        /// Called once from Update after every readiness check passes. A remote copy only snaps to
        /// the synced position and graphics offset. The owner marks the Player as owned, takes the
        /// network id and wires each outgoing event to its Send method. Nothing in this class
        /// removes these subscriptions, and _initialized stops the owner branch from adding them a
        /// second time.
        /// </summary>
        protected void Initialize()
        {
            if (!networkObject.IsOwner)
            {
                transform.position = networkObject.position;
                _player.Graphics.localPosition = networkObject.graphicsPosition;
            }
            else
            {
                _player.InitializeAsOwner(NetworkManager.Instance.IsServer);

                // SendPlayerStyleData receivers look up the style target in
                // NetworkGameManager.players by the network id that is sent first, and Player.ID
                // carries that same value.
                _player.ID = networkObject.NetworkId;

                _player.onChangeMount += SendChangeMount;
                _player.onSetPet += SendSpawnPet;
                _player.onSetUseItem += SendUpdateUseItem;
                _player.onSetSpell1 += SendUpdateUseSpell1;
                _player.onSetSpell2 += SendUpdateUseSpell2;
                // GameManager, TileManager, tool, spawn item and NPC events are static. Only the
                // owner subscribes to them, so a local event is sent once by the local player's
                // own avatar and not again by each remote copy on this peer.
                GameManager.onDecorationPlaced += SendPlaceDecoration;
                GameManager.onDecorationDeleted += SendDeleteDecoration;
                GameManager.onDecorationMetaUpdated += SendDecorationMetaUpdated;
                TileManager.onFarm += SendFarmTile;
                TileManager.onPlaceTile += SendPlaceTile;
                Axe.onAxeHit += SendAxeHit;
                Pickaxe.onPickaxeHit += SendPickaxeHit;
                AnimalSpawnItem.onCreateAnimal += SendCreateAnimal;
                PetSpawnItem.onCreatePet += SendCreatePet;
                NPCManager.onDeletePet += SendDeletePet;
                NPCManager.onDeleteAnimal += SendDeleteAnimal;
                Animal.onAnimalEvent += SendAnimalEvent;
                ForageTree.onShakeTree += SendShakeTree;

                Player.onAirSkip += SendFlashJump;

                Player.useEvent += SendUseEvent;
                Player.spell1Event += SendSpell1Event;
                Player.spell2Event += SendSpell2Event;

                QuantumConsole.Instance.onSentText += SendChatMessage;

                SkillNode.onSetSkillNode += SendSkillNodeActive;

                // First unreliable style broadcast. Update repeats it every 20 network updates, so
                // a dropped packet is made up later.
                SendPlayerDataToAll();

                // The delayed call means listeners run half a second after the owner is set up,
                // not during this frame.
                DOVirtual.DelayedCall(0.5f, () => onNetworkPlayerInitialized?.Invoke());
            }

            // Set for owners and remote copies alike, after either branch has run.
            networkObject.UpdateInterval = 8;
            _initialized = true;
        }

        /// <summary>
        /// Time of the last bandwidth log. It starts at 0, so the first log is written once three
        /// seconds of game time have passed.
        /// </summary>
        private float time;

        /// <summary>
        /// Bandwidth totals recorded at the last log, so the next log can print how much they grew
        /// since then.
        /// </summary>
        private ulong prevBandwidthIn;
        private ulong prevBandwidthOut;
        /// <summary>
        /// Runs every frame. It initializes the avatar once conditions allow, then either copies
        /// the synced fields into the Player (remote copy) or writes them from the Player (owner).
        /// On the server it also refreshes proximity. It returns early while networkObject, the
        /// Player or its graphics are missing.
        /// </summary>
        private void Update()
        {
            if(networkObject == null)
            {
                return;
            }
            // Initialize needs the network manager, the game manager, a loaded current world and
            // the initial scenes. These checks repeat every frame until all of them hold.
            if (NetworkManager.Instance && !_initialized && GameManager.Instance && SingletonBehaviour<GameSave>.Instance.CurrentWorld != null && SingletonBehaviour<ScenePortalManager>.Instance.FinishedLoadingInitialScenes)
            {
                Initialize();
            }

            if (!_player || !_player.Graphics)
                return;

            if (!networkObject.IsOwner)
            {
                // Remote copy: every value here comes from the owner's networkObject fields,
                // including readyToSleep, which the owner writes from ReadyToSleep and which is
                // applied here as AbleToSleep.
                _player.facingDirection = (Direction)networkObject.direction;
                _player.input = networkObject.input;
                _player.Grounded = networkObject.grounded;
                _player.emote = networkObject.emote;

                transform.position = networkObject.position;

                _player.Graphics.localPosition = networkObject.graphicsPosition;

                _player.CompleteOvernight = networkObject.completeOvernight;
                _player.Sleeping = networkObject.sleeping;
                _player.AbleToSleep = networkObject.readyToSleep;
                // Example: if the owner reported scene 3 and this peer is also in scene 3, the
                // avatar is shown. If the owner reported -1, or this peer is in scene 5, it is
                // hidden.
                _player.SetGraphicsActive(CurrentScene > 0 && CurrentScene == ScenePortalManager.ActiveSceneIndex);
            }
            else
            {
                // The owner reports -1 while in an instanced cutscene or a mine cart, so remote
                // peers hide it and the server's proximity z becomes -100. The scene RPC is sent
                // only when the index changes, and because CurrentScene starts at -1 the first
                // real scene is always reported.
                short activeIndex = (short)((Cutscene.InInstancedCustcene || this.Player.InMineCart) ? -1 : ScenePortalManager.ActiveSceneIndex);
                if (CurrentScene != activeIndex)
                {
                    CurrentScene = activeIndex;
                    SendUpdateSceneID(CurrentScene);
                }
                // Owner branch: the avatar's state is written into the networkObject fields, which
                // Forge sends to remote copies.
                networkObject.position = transform.position;

                if (_player.Graphics)
                    networkObject.graphicsPosition = _player.Graphics.localPosition;

                networkObject.direction = (byte)_player.facingDirection;
                networkObject.input = _player.input;
                networkObject.grounded = _player.Grounded;
                networkObject.emote = _player.emote;
                networkObject.completeOvernight = _player.CompleteOvernight;
                networkObject.sleeping = _player.Sleeping;
                // On one network update in every 20, starting with update 1, the owner resends
                // style and armor unreliably, so peers that missed the earlier sends catch up. The
                // arguments follow the order that SendPlayerStyleData reads: network id, style
                // string, then Hat, Chest, Pants, Gloves and Back ids.
                if(networkObject.UpdateCount % 20 == 1)
                {
                    networkObject.SendRpcUnreliable(RpcSendPlayerStyleData, Receivers.Others, networkObject.NetworkId, SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.StyleDataAsString(), Player.PlayerInventory.GetArmorID(ArmorType.Hat), Player.PlayerInventory.GetArmorID(ArmorType.Chest), Player.PlayerInventory.GetArmorID(ArmorType.Pants), Player.PlayerInventory.GetArmorID(ArmorType.Gloves), Player.PlayerInventory.GetArmorID(ArmorType.Back));
                }
                // While sleeping, every tenth frame marks the three sleep fields dirty so Forge
                // sends them again even when unchanged. Peers that missed an earlier change pick
                // up the sleep state this way.
                if (_player.Sleeping && Time.frameCount % 10 == 0)
                {
                    networkObject.SetableToSleepDirty();
                    networkObject.SetcompleteOvernightDirty();
                    networkObject.SetsleepingDirty();
                }
                networkObject.readyToSleep = _player.ReadyToSleep;

                // Every three seconds it logs total bandwidth and an average per second since the
                // last log. The division by 3 assumes the gap was about three seconds. Example:
                // BandwidthOut rising from 12000 to 15000 prints an out delta of 1000.
                if(Time.time > time + 3f)
                {
                    Debug.Log("Bandwidth in :" + networkObject.Networker.BandwidthIn + " Bandwidth out :" + networkObject.Networker.BandwidthOut + " Bandwidth in delta : " + (float)(networkObject.Networker.BandwidthIn - prevBandwidthIn) / 3 + " Bandwidth out delta : " + (float)(networkObject.Networker.BandwidthOut - prevBandwidthOut) / 3);
                    prevBandwidthIn = networkObject.Networker.BandwidthIn;
                    prevBandwidthOut = networkObject.Networker.BandwidthOut;
                    time = Time.time;
                }
            }

            // On the server this runs for every avatar, owned or not, because proximity is stored
            // on each avatar's owning connection.
            if (networkObject.Networker.IsServer)
            { 
                UpdatePlayerProximityOnServer();
            }
        }

        void UpdatePlayerProximityOnServer()
        {
            // Example: players in scenes 2 and 3 get z values of 200 and 300. They are 100 apart
            // whatever their x and y, which is more than the ProximityDistance of 90, and scene -1
            // maps to -100.
            networkObject.Owner.ProximityLocation = new BeardedManStudios.Vector(transform.position.x, transform.position.y, CurrentScene * 100);
        }

        /// <summary>
        /// Receives style data. The first value is the avatar's network id, followed by the style
        /// string and five armor ids in Hat, Chest, Pants, Gloves, Back order, as every sender
        /// writes them. The data is applied only when the sender owns this object, the id is found
        /// in players and the target is not the local Player, so a peer never restyles itself.
        /// Armor values are read only inside that branch. The final LateUpdate call refreshes the
        /// animation layers right away.
        /// </summary>
        public override void SendPlayerStyleData(RpcArgs args)
        {
            MainThreadManager.Run(() =>
            {
                uint playerID = args.GetNext<uint>();
                if(SingletonBehaviour<NetworkGameManager>.Instance.players.TryGetValue(playerID, out Player player))
                {
                    if (args.Info.SendingPlayer == networkObject.Owner && player && player != global::Wish.Player.Instance)
                    {
                        SingletonBehaviour<CharacterClothingStyles>.Instance.SetCharacterStyles(player.AnimationLayers, args.GetNext<string>());
                        player.PlayerInventory.EquipArmor(player.AnimationLayers, ArmorType.Hat, args.GetNext<ushort>());
                        player.PlayerInventory.EquipArmor(player.AnimationLayers, ArmorType.Chest, args.GetNext<ushort>());
                        player.PlayerInventory.EquipArmor(player.AnimationLayers, ArmorType.Pants, args.GetNext<ushort>());
                        player.PlayerInventory.EquipArmor(player.AnimationLayers, ArmorType.Gloves, args.GetNext<ushort>());
                        player.PlayerInventory.EquipArmor(player.AnimationLayers, ArmorType.Back, args.GetNext<ushort>());
                        player.AnimationLayers.LateUpdate();
                    }
                }             
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        /// <summary>
        /// Owner only. The send is unreliable and goes to OthersProximity, so peers outside the
        /// range or in another scene never see the use, and a lost packet is not resent. A null
        /// meta is sent as an empty array, so the receiver always reads a byte array.
        /// </summary>
        public void SendUseEvent(Vector2 offset, byte[] meta)
        {
            if (networkObject.IsOwner)
            {
                MainThreadManager.Run(() =>
                {
                    networkObject.SendRpcUnreliable(RpcSendUseItem, Receivers.OthersProximity, offset, meta ?? new byte[0]);
                },MainThreadManager.UpdateType.FixedUpdate);            
            }
        }

        /// <summary>
        /// Accepted only from this object's owner. The offset and meta are read in send order
        /// inside the queued action and passed to the remote avatar's UseItem.
        /// </summary>
        public override void SendUseItem(RpcArgs args)
        {
            if (args.Info.SendingPlayer == networkObject.Owner)
            {
                MainThreadManager.Run(() =>
                {
                    _player.UseItem.ReceiveUseEvent(args.GetNext<Vector2>(), args.GetNext<byte[]>());
                }, MainThreadManager.UpdateType.FixedUpdate);
            }
        }

        /// <summary>
        /// Same path as SendUseEvent, but with RpcSpell1, handled by Spell1 and applied to the
        /// remote avatar's Spell1 slot.
        /// </summary>
        public void SendSpell1Event(Vector2 offset, byte[] meta)
        {
            if (networkObject.IsOwner)
            {
                MainThreadManager.Run(() =>
                {
                    networkObject.SendRpcUnreliable(RpcSpell1, Receivers.OthersProximity, offset, meta ?? new byte[0]);
                }, MainThreadManager.UpdateType.FixedUpdate);
            }
        }

        /// <summary>
        /// Same path as SendUseEvent, but with RpcSpell2, handled by Spell2 and applied to the
        /// remote avatar's Spell2 slot.
        /// </summary>
        public void SendSpell2Event(Vector2 offset, byte[] meta)
        {
            if (networkObject.IsOwner)
            {
                MainThreadManager.Run(() =>
                {
                    networkObject.SendRpcUnreliable(RpcSpell2, Receivers.OthersProximity, offset, meta ?? new byte[0]);
                }, MainThreadManager.UpdateType.FixedUpdate);
            }
        }

        /// <summary>
        /// Accepted only from the owner. The offset and meta go to the remote avatar's Spell1
        /// receiver.
        /// </summary>
        public override void Spell1(RpcArgs args)
        {
            if (args.Info.SendingPlayer == networkObject.Owner)
            {
                MainThreadManager.Run(() =>
                {
                    _player.Spell1.ReceiveUseEvent(args.GetNext<Vector2>(), args.GetNext<byte[]>());
                }, MainThreadManager.UpdateType.FixedUpdate);
            }
        }

        /// <summary>
        /// Accepted only from the owner. The offset and meta go to the remote avatar's Spell2
        /// receiver.
        /// </summary>
        public override void Spell2(RpcArgs args)
        {
            if (args.Info.SendingPlayer == networkObject.Owner)
            {
                MainThreadManager.Run(() =>
                {
                    _player.Spell2.ReceiveUseEvent(args.GetNext<Vector2>(), args.GetNext<byte[]>());
                }, MainThreadManager.UpdateType.FixedUpdate);
            }
        }

        /// <summary>
        /// Owner only. Unlike the spell events, this is reliable and not limited by distance, so
        /// every peer learns which item fills spell slot 1.
        /// </summary>
        public void SendUpdateUseSpell1(ushort itemID)
        {
            if (networkObject.IsOwner)
            {
                networkObject.SendRpc(RpcUpdateSpell1, Receivers.Others, itemID);
            }
        }

        public void SendUpdateUseSpell2(ushort itemID)
        {
            if (networkObject.IsOwner)
            {
                networkObject.SendRpc(RpcUpdateSpell2, Receivers.Others, itemID);
            }
        }

        /// <summary>
        /// The item id is read right away, before the owner check, and only the SetSpell call is
        /// queued. Slot number 1 selects the first spell.
        /// </summary>
        public override void UpdateSpell1(RpcArgs args)
        {
            ushort itemID = args.GetNext<ushort>();

            if (args.Info.SendingPlayer == networkObject.Owner)
            {
                MainThreadManager.Run(() =>
                {
                    _player.SetSpell(itemID, 1, false);
                }, MainThreadManager.UpdateType.FixedUpdate);
            }
        }

        /// <summary>
        /// Same as UpdateSpell1, but with slot number 2.
        /// </summary>
        public override void UpdateSpell2(RpcArgs args)
        {
            ushort itemID = args.GetNext<ushort>();

            if (args.Info.SendingPlayer == networkObject.Owner)
            {
                MainThreadManager.Run(() =>
                {
                    _player.SetSpell(itemID, 2, false);
                }, MainThreadManager.UpdateType.FixedUpdate);
            }
        }

        /// <summary>
        /// Reliable version of the style send for a single connection. It uses the same argument
        /// order as the broadcast, so the same handler reads it.
        /// </summary>
        public void SendPlayerDataToSinglePlayer(NetworkingPlayer player, NetWorker sender)
        {
            networkObject.SendRpc(player, RpcSendPlayerStyleData, networkObject.NetworkId, SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.StyleDataAsString(), Player.PlayerInventory.GetArmorID(ArmorType.Hat), Player.PlayerInventory.GetArmorID(ArmorType.Chest), Player.PlayerInventory.GetArmorID(ArmorType.Pants), Player.PlayerInventory.GetArmorID(ArmorType.Gloves), Player.PlayerInventory.GetArmorID(ArmorType.Back));
        }

        /// <summary>
        /// Unreliable broadcast of the local save's style and armor to all other peers. The
        /// periodic resend in Update makes up for drops.
        /// </summary>
        public void SendPlayerDataToAll()
        {
            networkObject.SendRpcUnreliable(RpcSendPlayerStyleData, Receivers.Others, networkObject.NetworkId, SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.StyleDataAsString(), Player.PlayerInventory.GetArmorID(ArmorType.Hat), Player.PlayerInventory.GetArmorID(ArmorType.Chest), Player.PlayerInventory.GetArmorID(ArmorType.Pants), Player.PlayerInventory.GetArmorID(ArmorType.Gloves), Player.PlayerInventory.GetArmorID(ArmorType.Back));
        }

        public void PlayerAccepted(NetworkingPlayer player, NetWorker sender)
        {
            
        }

        /// <summary>
        /// Saves before CurrentWorld is serialized, so any changes SaveGame makes are included. The
        /// world goes reliably to all peers, this one included, and WorldData ignores it on the
        /// host.
        /// </summary>
        public void SendWorldDataToAll()
        {
            SingletonBehaviour<GameSave>.Instance.SaveGame();
            networkObject.SendRpc(RpcWorldData, Receivers.All, ZeroFormatterSerializer.Serialize(SingletonBehaviour<GameSave>.Instance.CurrentWorld));
        }

        /// <summary>
        /// Only non-hosts replace LoadedWorld with the received world. The host is the peer that
        /// sends it. The byte array is read and deserialized inside the queued action.
        /// </summary>
        public override void WorldData(RpcArgs args)
        {           
            Debug.Log("Received world data from host.");

            if (!GameManager.Host)
            {
                MainThreadManager.Run(() =>
                {
                    SingletonBehaviour<GameSave>.Instance.LoadedWorld = ZeroFormatterSerializer.Deserialize<WorldData>(args.GetNext<byte[]>());
                }, MainThreadManager.UpdateType.FixedUpdate);
            }
        }

        /// <summary>
        /// Reads x, y, z, decoration id, scene byte and meta in the order SendPlaceDecoration
        /// writes them.
        /// </summary>
        public override void PlaceDecoration(RpcArgs args)
        {
            MainThreadManager.Run(() =>
            {
                SingletonBehaviour<GameManager>.Instance.SetDecorationFromRPC(new Vector3Int(args.GetNext<int>(), args.GetNext<int>(), args.GetNext<int>()), args.GetNext<int>(), args.GetNext<byte>(), args.GetNext<byte[]>());
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        /// <summary>
        /// Has no owner check itself, but only the owner subscribes it to onDecorationPlaced in
        /// Initialize. A null meta is sent as an empty array.
        /// </summary>
        public void SendPlaceDecoration(Vector3Int position, int id, byte scene, byte[] meta)
        {
            MainThreadManager.Run(() =>
            {
                networkObject.SendRpc(RpcPlaceDecoration, Receivers.Others, position.x, position.y, position.z, id, scene, meta ?? new byte[0]);
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        /// <summary>
        /// Reads the position, then the size as two ints, then the scene byte, matching
        /// SendDeleteDecoration.
        /// </summary>
        public override void DeleteDecoration(RpcArgs args)
        {
            MainThreadManager.Run(() =>
            {
                SingletonBehaviour<GameManager>.Instance.DeleteDecorationFromRPC(new Vector3Int(args.GetNext<int>(), args.GetNext<int>(), args.GetNext<int>()), new Vector2Int(args.GetNext<int>(), args.GetNext<int>()), args.GetNext<byte>());
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        public void SendDeleteDecoration(Vector3Int position, Vector2Int size, byte scene)
        {
            MainThreadManager.Run(() =>
            {
                networkObject.SendRpc(RpcDeleteDecoration, Receivers.Others, position.x, position.y, position.z, size.x, size.y, scene);
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        /// <summary>
        /// The scene is narrowed to a byte, which the receiver reads back. Only indexes from 0 to
        /// 255 arrive unchanged; for example, 300 would arrive as 44.
        /// </summary>
        public void SendDecorationMetaUpdated(Vector3Int position, int scene, byte[] meta)
        {
            MainThreadManager.Run(() =>
            {
                networkObject.SendRpc(RpcUpdateDecorationMeta, Receivers.Others, position.x, position.y, position.z, (byte)scene, meta ?? new byte[0]);
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        public override void UpdateDecorationMeta(RpcArgs args)
        {
            MainThreadManager.Run(() =>
            {
                SingletonBehaviour<GameManager>.Instance.UpdateDecorationMetaFromRPC(new Vector3Int(args.GetNext<int>(), args.GetNext<int>(), args.GetNext<int>()), args.GetNext<byte>(), args.GetNext<byte[]>());
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        /// <summary>
        /// Buffered: Forge keeps the RPC and replays it to peers who connect later, so they also
        /// see the current mount. The id is narrowed to a short, and 0 means dismount.
        /// </summary>
        public void SendChangeMount(int mountID)
        {
            if (networkObject.IsOwner)
            {
                networkObject.SendRpc(RpcMount, Receivers.OthersBuffered, (short)mountID);
            }
        }

        /// <summary>
        /// A mount id of 0 unmounts the remote avatar. Any other id is looked up in MountManager,
        /// set as the mount and summoned.
        /// </summary>
        public override void Mount(RpcArgs args)
        {
            MainThreadManager.Run(() =>
            {
                int mountID = args.GetNext<short>();
                if (mountID == 0)
                {
                    _player.UnMount();
                }
                else
                {
                    _player.ChangeMount(SingletonBehaviour<MountManager>.Instance.GetMountByID(mountID));
                    _player.SummonMount();
                }
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        /// <summary>
        /// Sent to All, this peer included, so the sender's own bubble and chat line come through
        /// ChatMessage just like everyone else's. The name comes from the local save, not from the
        /// network.
        /// </summary>
        public void SendChatMessage(string message)
        {
            if (networkObject.IsOwner)
            {
                networkObject.SendRpc(RpcChatMessage, Receivers.All, SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.characterName, message);
            }
        }

        /// <summary>
        /// Runs on the copy of the NetworkPlayer that sent the message, so the bubble appears over
        /// that avatar on every peer.
        /// </summary>
        public override void ChatMessage(RpcArgs args)
        {
            MainThreadManager.Run(() =>
            {
                string playerName = args.GetNext<string>();
                string message = args.GetNext<string>();

                _player.DisplayChatBubble(message);
                _player.SendChatMessage(playerName, message);
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        /// <summary>
        /// Owner only. The animal record travels as a ZeroFormatter byte array, and peers create
        /// the animal through GameSave.
        /// </summary>
        public void SendCreateAnimal(AnimalPositionData animalPositionData)
        {
            if (networkObject.IsOwner)
            {
                networkObject.SendRpc(RpcCreateAnimal, Receivers.Others, ZeroFormatterSerializer.Serialize(animalPositionData));
            }
        }

        public override void CreateAnimal(RpcArgs args)
        {
            MainThreadManager.Run(() =>
            {
                // The uniqueID is logged before the animal is created, so the log shows which
                // record arrived.
                AnimalPositionData animalPositionData = ZeroFormatterSerializer.Deserialize<AnimalPositionData>(args.GetNext<byte[]>());
                Debug.Log("Creating animal with ID: " + animalPositionData.uniqueID);
                SingletonBehaviour<GameSave>.Instance.CreateAnimal(animalPositionData);
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        /// <summary>
        /// The whole record is serialized, but the receiver uses only its uniqueID.
        /// </summary>
        public void SendDeleteAnimal(AnimalPositionData petPositionData)
        {
            Debug.Log("try Send Delete animal");
            if (networkObject.IsOwner)
            {
                Debug.Log("Send Delete animal");
                networkObject.SendRpc(RpcDeleteAnimal, Receivers.Others, ZeroFormatterSerializer.Serialize(petPositionData));
            }
        }

        public override void DeleteAnimal(RpcArgs args)
        {
            MainThreadManager.Run(() =>
            {
                // Looks up and deletes the animal by the deserialized uniqueID, passing true to
                // NPCManager.DeleteAnimal.
                AnimalPositionData animalPositionData = ZeroFormatterSerializer.Deserialize<AnimalPositionData>(args.GetNext<byte[]>());
                Debug.Log("Deleting animal with ID: " + animalPositionData.uniqueID);
                SingletonBehaviour<NPCManager>.Instance.DeleteAnimal(animalPositionData.uniqueID, true);
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        /// <summary>
        /// Owner only. Sends the serialized pet record to all other peers.
        /// </summary>
        public void SendCreatePet(PetPositionData petPositionData)
        {
            if (networkObject.IsOwner)
            {
                Debug.Log("Sending create pet");
                networkObject.SendRpc(RpcCreatePet, Receivers.Others, ZeroFormatterSerializer.Serialize(petPositionData));
            }
        }

        public override void CreatePet(RpcArgs args)
        {
            MainThreadManager.Run(() =>
            {
               // Rebuilds the pet on this peer from the serialized record through GameSave.
               SingletonBehaviour<GameSave>.Instance.CreatePet(ZeroFormatterSerializer.Deserialize<PetPositionData>(args.GetNext<byte[]>()), false);
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        /// <summary>
        /// Owner only. The receiver deletes the pet by the uniqueID in the record.
        /// </summary>
        public void SendDeletePet(PetPositionData petPositionData)
        {
            if (networkObject.IsOwner)
            {
                networkObject.SendRpc(RpcDeletePet, Receivers.Others, ZeroFormatterSerializer.Serialize(petPositionData));
            }
        }

        public override void DeletePet(RpcArgs args)
        {
            MainThreadManager.Run(() =>
            {
                SingletonBehaviour<NPCManager>.Instance.DeletePet(ZeroFormatterSerializer.Deserialize<PetPositionData>(args.GetNext<byte[]>()).uniqueID, true);
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        /// <summary>
        /// Owner only. Sends the pet record and the event type as a byte, reliably to all other
        /// peers.
        /// </summary>
        public void SendPetEvent(PetPositionData petPositionData, AnimalEventType eventType)
        {
            if (networkObject.IsOwner)
            {
                networkObject.SendRpc(RpcPetEvent, Receivers.Others, ZeroFormatterSerializer.Serialize(petPositionData), (byte)eventType);
            }
        }

        public override void PetEvent(RpcArgs args)
        {
            MainThreadManager.Run(() =>
            {
                // Finds the pet by uniqueID. If no pet has that id, the event byte is never read
                // and nothing happens.
                Pet pet = SingletonBehaviour<NPCManager>.Instance.GetPet(ZeroFormatterSerializer.Deserialize<PetPositionData>(args.GetNext<byte[]>()).uniqueID);

                if (pet)
                {
                    pet.SendPetEvent((AnimalEventType)args.GetNext<byte>());
                }
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        /// <summary>
        /// Owner only. Sends the animal record and the event type as a byte, which AnimalEvent
        /// reads in that order.
        /// </summary>
        public void SendAnimalEvent(AnimalPositionData petPositionData, AnimalEventType eventType)
        {
            if (networkObject.IsOwner)
            {
                Debug.Log("Sending animal event");
                networkObject.SendRpc(RpcAnimalEvent, Receivers.Others, ZeroFormatterSerializer.Serialize(petPositionData), (byte)eventType);
            }
        }

        public override void AnimalEvent(RpcArgs args)
        {
            MainThreadManager.Run(() =>
            {
                Debug.Log("Receive animal event");
                // Finds the animal by uniqueID. If there is none, the event byte is left unread
                // and nothing happens.
                Animal animal = SingletonBehaviour<NPCManager>.Instance.GetAnimal(ZeroFormatterSerializer.Deserialize<AnimalPositionData>(args.GetNext<byte[]>()).uniqueID);

                if (animal)
                {
                    animal.SendPetEvent((AnimalEventType)args.GetNext<byte>());
                }
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        /// <summary>
        /// Owner only. A reliable send of the held item id to all other peers.
        /// </summary>
        public void SendUpdateUseItem(ushort itemID)
        {
            if (networkObject.IsOwner)
            {
                networkObject.SendRpc(RpcUpdateUseItem, Receivers.Others, itemID);
            }
        }

        public override void UpdateUseItem(RpcArgs args)
        {
            // The id is read before the owner check. Slot 0 is passed for the use item, while the
            // spell handlers pass 1 and 2.
            ushort itemID = args.GetNext<ushort>();

            if (args.Info.SendingPlayer == networkObject.Owner)
            {
                MainThreadManager.Run(() =>
                {
                    _player.SetUseItem(itemID, 0, false);
                }, MainThreadManager.UpdateType.FixedUpdate);
            }
        }

        /// <summary>
        /// Owner only. A reliable scene report, sent by Update on every change and by
        /// SendLoadedWorld after the world loads.
        /// </summary>
        public void SendUpdateSceneID(short sceneID)
        {
            if (networkObject.IsOwner)
            {
                Debug.Log("Sending info");
                networkObject.SendRpc(RpcUpdateSceneID, Receivers.Others, sceneID);
            }
        }

        /// <summary>
        /// Accepted only from the owner. Update then uses the new CurrentScene to show or hide this
        /// avatar, and on the server to set proximity. If the avatar has a pet, the pet's Scene
        /// becomes the scene's name, or an empty string when the index has no entry, as with -1.
        /// </summary>
        public override void UpdateSceneID(RpcArgs args)
        {
            if (args.Info.SendingPlayer == networkObject.Owner)
            {
                MainThreadManager.Run(() =>
                {
                    CurrentScene = args.GetNext<short>();

                    if(Player.PlayerPet != null)
                    {
                        if (SceneSettingsManager.Instance.sceneDictionary.TryGetValue(CurrentScene, out SceneSettings sceneSettings))
                        {
                            Player.PlayerPet.Scene = sceneSettings.sceneName;
                        }
                        else
                        {
                            Player.PlayerPet.Scene = "";
                        }
                    }

                    Debug.Log("Other player is in scene " + CurrentScene);
                }, MainThreadManager.UpdateType.FixedUpdate);
            }
        }

        /// <summary>
        /// Sends the race byte to all other peers. SetRace applies it only when the sender owns
        /// this object.
        /// </summary>
        public void SendSetRace(byte race)
        {
            networkObject.SendRpc(RpcSetRace, Receivers.Others, race);
        }

        public override void SetRace(RpcArgs args)
        {
            if (args.Info.SendingPlayer == networkObject.Owner)
            {
                MainThreadManager.Run(() =>
                {
                    _player.AnimationLayers.race = args.GetNext<byte>();
                }, MainThreadManager.UpdateType.FixedUpdate);
            }
        }

        /// <summary>
        /// Sends the tile position as x and y, the scene as a short and the tile type as a byte.
        /// The receiver casts the byte back to FarmingTileInfo.
        /// </summary>
        public void SendFarmTile(Vector2Int position, short scene, byte farmTileType)
        {
            MainThreadManager.Run(() =>
            {
                networkObject.SendRpc(RpcFarmTile, Receivers.Others, position.x, position.y, scene, farmTileType);
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        public override void FarmTile(RpcArgs args)
        {
            MainThreadManager.Run(() =>
            {
                SingletonBehaviour<TileManager>.Instance.SetFarmTileFromRPC(new Vector2Int(args.GetNext<int>(), args.GetNext<int>()), args.GetNext<short>(), (FarmingTileInfo)args.GetNext<byte>());
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        /// <summary>
        /// Uses the same layout as SendFarmTile, but the receiver casts the byte to TileInfo and
        /// calls SetTileFromRPC.
        /// </summary>
        public void SendPlaceTile(Vector2Int position, short scene, byte farmTileType)
        {
            MainThreadManager.Run(() =>
            {
                networkObject.SendRpc(RpcPlaceTile, Receivers.Others, position.x, position.y, scene, farmTileType);
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        public override void PlaceTile(RpcArgs args)
        {
            MainThreadManager.Run(() =>
            {
                SingletonBehaviour<TileManager>.Instance.SetTileFromRPC(new Vector2Int(args.GetNext<int>(), args.GetNext<int>()), args.GetNext<short>(), (TileInfo)args.GetNext<byte>());
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        /// <summary>
        /// Broadcast form. Receivers keep a count for each node, so each activation should be
        /// matched by one deactivation.
        /// </summary>
        public void SendSkillNodeActive(int node, bool active)
        {
            MainThreadManager.Run(() =>
            {
                networkObject.SendRpc(RpcSkillNodeActive, Receivers.Others, node, active);
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        /// <summary>
        /// Single-recipient form, used when answering a newcomer so peers that already counted a
        /// node do not count it again.
        /// </summary>
        public void SendSkillNodeActiveToSinglePlayer(NetworkingPlayer player, int node, bool active)
        {
            MainThreadManager.Run(() =>
            {
                networkObject.SendRpc(player, RpcSkillNodeActive, node, active);
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        /// <summary>
        /// Keeps a count, keyed by the stable hash of the node name, of how many remote players
        /// have each multiplayer node active. A missing key counts as 0. Active adds 1 and inactive
        /// subtracts 1, with the result clamped at 0. Example: a count of 2 becomes 1 on an
        /// inactive message, and a count of 0 stays at 0.
        /// </summary>
        public override void SkillNodeActive(RpcArgs args)
        {
            MainThreadManager.Run(() =>
            {
                int node = args.GetNext<int>();
                bool active = args.GetNext<bool>();

                int nodeCount = Profession.multiplayerNodes.TryGetValue(node, out int value) ? value : 0;

                Profession.multiplayerNodes[node] = Mathf.Max(0, nodeCount + (active ? 1 : -1));
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        /// <summary>
        /// Sends x and y only. The receiver rebuilds the position with z set to 0, and the power,
        /// breaking power and crit flag follow in that order.
        /// </summary>
        public void SendAxeHit(Vector2Int position, float power, float breakingPower, bool crit)
        {
            MainThreadManager.Run(() =>
            {
                networkObject.SendRpc(RpcAxeHit, Receivers.Others, position.x, position.y, power, breakingPower, crit);
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        public override void AxeHit(RpcArgs args)
        {
            MainThreadManager.Run(() =>
            {
                Vector3Int position = new Vector3Int(args.GetNext<int>(), args.GetNext<int>(), 0);
                float power = args.GetNext<float>();
                float breakingPower = args.GetNext<float>();
                bool crit = args.GetNext<bool>();
                // Both a Tree and a Wood at the same subtile are hit if both exist. The tree hit
                // uses this avatar's position as its source.
                if (SingletonBehaviour<GameManager>.Instance.TryGetObjectSubTile<Tree>(position, out Tree tree))
                {
                    tree.Hit(power, transform.position, crit, false);
                }
                if (SingletonBehaviour<GameManager>.Instance.TryGetObjectSubTile<Wood>(position, out Wood wood))
                {
                    wood.Hit(power, breakingPower, crit, false, false);
                }
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        /// <summary>
        /// Same layout as SendAxeHit, handled by PickaxeHit.
        /// </summary>
        public void SendPickaxeHit(Vector2Int position, float power, float breakingPower, bool crit)
        {
            MainThreadManager.Run(() =>
            {
                networkObject.SendRpc(RpcPickaxeHit, Receivers.Others, position.x, position.y, power, breakingPower, crit);
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        public override void PickaxeHit(RpcArgs args)
        {
            MainThreadManager.Run(() =>
            {
                Vector3Int position = new Vector3Int(args.GetNext<int>(), args.GetNext<int>(), 0);
                float power = args.GetNext<float>();
                float breakingPower = args.GetNext<float>();
                bool crit = args.GetNext<bool>();
                // Only a Rock is looked up at the subtile, and it is hit with the received power,
                // breaking power and crit flag.
                if (SingletonBehaviour<GameManager>.Instance.TryGetObjectSubTile<Rock>(position, out Rock rock))
                {
                    rock.Hit(power, breakingPower, crit, false, false, 1f, true);
                }
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        /// <summary>
        /// Owner only. Adds the sender's active scene as a byte, so peers in another scene update
        /// saved data instead of a live tree.
        /// </summary>
        public void SendShakeTree(Vector2Int position, byte[] meta)
        {
            if (networkObject.IsOwner)
            {
                MainThreadManager.Run(() =>
                {
                    networkObject.SendRpc(RpcShakeTree, Receivers.Others, position.x, position.y, (byte)ScenePortalManager.ActiveSceneIndex, meta);
                }, MainThreadManager.UpdateType.FixedUpdate);
            }
        }

        public override void ShakeTree(RpcArgs args)
        {
            MainThreadManager.Run(() =>
            {
                Vector3Int position = new Vector3Int(args.GetNext<int>(), args.GetNext<int>(), 0);
                byte scene = args.GetNext<byte>();
            
                byte[] meta = args.GetNext<byte[]>();

                // If the tree's scene is active here and a ForageTree is at that position, it
                // shakes and takes the new meta. Otherwise the meta is written into CurrentWorld
                // for that scene and position.
                if(scene == ScenePortalManager.ActiveSceneIndex && SingletonBehaviour<GameManager>.Instance.TryGetObjectSubTile<ForageTree>(position, out ForageTree tree))
                {
                    tree.Shake(false);
                    tree.SetMeta(new DecorationPositionData() { meta = meta });
                }
                else
                {
                    SingletonBehaviour<GameSave>.Instance.CurrentWorld.UpdateMeta(scene, position.x, position.y, position.z, meta);
                }
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        /// <summary>
        /// No arguments. Because it is limited by proximity, only nearby peers in the same scene
        /// replay the air skip on this avatar.
        /// </summary>
        public void SendFlashJump()
        {
            networkObject.SendRpc(RpcFlashJump, Receivers.OthersProximity);
        }

        public override void FlashJump(RpcArgs args)
        {
            MainThreadManager.Run(() =>
            {
                _player.AirSkip();
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        /// <summary>
        /// Sends the serialized PetItem to all other peers. The load senders pass PetItem(-1) when
        /// the player has no pet.
        /// </summary>
        public void SendSpawnPet(PetItem petItem)
        {
            networkObject.SendRpc(RpcSpawnPet, Receivers.Others, ZeroFormatterSerializer.Serialize(petItem));
        }

        /// <summary>
        /// Accepted only from the owner. PetManager spawns the pet for this remote avatar.
        /// </summary>
        public override void SpawnPet(RpcArgs args)
        {
            if (args.Info.SendingPlayer == networkObject.Owner)
            {
                MainThreadManager.Run(() =>
                {
                    SingletonBehaviour<PetManager>.Instance.SpawnPet(_player, ZeroFormatterSerializer.Deserialize<PetItem>(args.GetNext<byte[]>()));
                }, MainThreadManager.UpdateType.FixedUpdate);
            }
        }

        /// <summary>
        /// The owner's announcement once its world has loaded. The name goes first, which triggers
        /// replies from every other peer through LoadedWorld. Race, held item, scene, pet, spells,
        /// style and every active multiplayer skill node follow, all sent reliably.
        /// </summary>
        public void SendLoadedWorld()
        {          
            MainThreadManager.Run(() =>
            {
                networkObject.SendRpc(RpcLoadedWorld, Receivers.Others, SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.characterName);
                networkObject.SendRpc(RpcSetRace, Receivers.Others, SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.race);
                networkObject.SendRpc(RpcUpdateUseItem, Receivers.Others, (ushort)global::Wish.Player.Instance.Item);
                SendUpdateSceneID(ScenePortalManager.ActiveSceneIndex);
                SendSpawnPet(global::Wish.Player.Instance.PlayerPet ? global::Wish.Player.Instance.PlayerPet.petItem : new PetItem(-1));
                SendUpdateUseItem((ushort)global::Wish.Player.Instance.Item);
                SendUpdateUseSpell1((ushort)global::Wish.Player.Instance.Spell1Item);
                SendUpdateUseSpell2((ushort)global::Wish.Player.Instance.Spell2Item);
                networkObject.SendRpc(RpcSendPlayerStyleData, Receivers.Others, networkObject.NetworkId, SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.StyleDataAsString(), Player.PlayerInventory.GetArmorID(ArmorType.Hat), Player.PlayerInventory.GetArmorID(ArmorType.Chest), Player.PlayerInventory.GetArmorID(ArmorType.Pants), Player.PlayerInventory.GetArmorID(ArmorType.Gloves), Player.PlayerInventory.GetArmorID(ArmorType.Back));
                // Announces only nodes marked both multiplayer and active, each keyed by the
                // stable hash of its name, which is the key SkillNodeActive counts under.
                foreach (var skillNodeCategory in global::Wish.Player.Instance.GetComponentInChildren<Skills>()._professionNodeDictionary.Values)
                {
                    foreach (var skillNode in skillNodeCategory)
                    {
                        if (skillNode.multiplayer && skillNode.active)
                            SendSkillNodeActive(Utilities.GetStableHashCode(skillNode.nodeName), true);
                    }
                }
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        /// <summary>
        /// Logs the newcomer's name. Each NetworkPlayer owned on this peer then answers, and args
        /// is passed along so skill nodes can be sent to the newcomer alone.
        /// </summary>
        public override void LoadedWorld(RpcArgs args)
        {
            MainThreadManager.Run(() =>
            {
                QuantumConsole.Instance.LogPlayerText(args.GetNext<string>() + " connected!");

                foreach (var networkPlayer in SingletonBehaviour<NetworkGameManager>.Instance.networkPlayers.Values)
                {
                    if (networkPlayer.networkObject.IsOwner)
                    {
                        networkPlayer.SendStartingPlayerData(args);
                    }
                }

               
            }, MainThreadManager.UpdateType.FixedUpdate);
        }

        /// <summary>
        /// Race, items, scene, style and pet go to all other peers, so existing peers receive them
        /// again. Those handlers overwrite state, so a repeat leaves it as it was. Skill nodes go
        /// only to the sender of LoadedWorld, because SkillNodeActive adds to a count and a
        /// broadcast would raise it again on peers that already counted the node.
        /// </summary>
        private void SendStartingPlayerData(RpcArgs args)
        {
            Debug.Log("Player connected, now sending info...");
            SendSetRace(SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.race);
            SendUpdateUseItem((ushort)global::Wish.Player.Instance.Item);
            SendUpdateUseSpell1((ushort)global::Wish.Player.Instance.Spell1Item);
            SendUpdateUseSpell2((ushort)global::Wish.Player.Instance.Spell2Item);
            // Sent directly with SendRpc instead of SendUpdateSceneID, so it has no owner check or
            // log line.
            networkObject.SendRpc(RpcUpdateSceneID, Receivers.Others, ScenePortalManager.ActiveSceneIndex);
            SendPlayerDataToAll();
            SendSpawnPet(global::Wish.Player.Instance.PlayerPet ? global::Wish.Player.Instance.PlayerPet.petItem : new PetItem(-1));
            foreach (var skillNodeCategory in global::Wish.Player.Instance.GetComponentInChildren<Skills>()._professionNodeDictionary.Values)
            {
                foreach (var skillNode in skillNodeCategory)
                {
                    if (skillNode.multiplayer && skillNode.active)
                        SendSkillNodeActiveToSinglePlayer(args.Info.SendingPlayer, Utilities.GetStableHashCode(skillNode.nodeName), true);
                }
            }
            Debug.Log("Finished sending info");
        }

        /// <summary>
        /// Non-host owner only. Tells the server that this client's scenes have loaded, and the
        /// host answers with world data.
        /// </summary>
        public void SendLoadedScene()
        {
            if (!GameManager.Host && networkObject.IsOwner)
            {
                Debug.Log("Sending loaded scenes");
                networkObject.SendRpc(RpcLoadedScene, Receivers.Server);
            }
        }

        /// <summary>
        /// Only the host acts: it saves, copies the world, cleans the copy and sends it reliably to
        /// the requesting client. Non-host receivers log the message and do nothing else.
        /// </summary>
        public override void LoadedScene(RpcArgs args)
        {
            Debug.Log("Receive loaded scene");
            MainThreadManager.Run(() =>
            {
            if (GameManager.Host)
            {
                SingletonBehaviour<GameSave>.Instance.SaveGame();

                Debug.Log("Sending world data to player:" + args.Info.SendingPlayer.NetworkId);

                //Do a deep copy of the world data for sending to the player to send their data in an authentic state rather than what it's currently set to on the server
                WorldData copiedWorldData = SingletonBehaviour<GameSave>.Instance.CopyWorldData(SingletonBehaviour<GameSave>.Instance.CurrentWorld);

                //Cleanup for players who connect to the game of the decorations that are set to be empty (they are the keys of the dictionary for the sake of changing remotely)
                foreach (var sceneDecorationWorldData in copiedWorldData.Decorations.ToList())
                {
                    // Both loops run over ToList snapshots, so removing entries from the copied
                    // dictionaries does not disturb the enumeration.
                    short sceneIndex = sceneDecorationWorldData.Key;

                    foreach (var decorationWorldData in sceneDecorationWorldData.Value.ToList())
                    {
                        // An id of 0 or below marks an empty entry. It is removed only from the
                        // copy, and CurrentWorld keeps it.
                        if (decorationWorldData.Value.id <= 0)
                        {
                            copiedWorldData.Decorations[sceneIndex].Remove(decorationWorldData.Key);
                        }
                    }
                }

                // Sent to the requesting connection alone, and handled by the same WorldData
                // method as a broadcast.
                networkObject.SendRpc(args.Info.SendingPlayer,
                    RpcWorldData,
                    ZeroFormatterSerializer.Serialize(copiedWorldData));
            }
            }, MainThreadManager.UpdateType.FixedUpdate);
        }
    }
}
