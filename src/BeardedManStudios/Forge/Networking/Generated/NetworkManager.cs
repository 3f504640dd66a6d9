/*
 * Unity component that keeps the prefab arrays for each network object type and creates objects on
 * both sides. The Instantiate methods build the local prefab, its network object and its
 * behaviour. Initialize installs a factory for creates announced by another peer: it builds the
 * matching network object type by identity, then has the manager that owns the receiving NetWorker
 * instantiate a mirror from the same prefab index. The static list of awake managers is how the
 * factory finds that manager.
 */
using System;
using System.Collections.Generic;
using BeardedManStudios.Forge.Networking.Frame;
using BeardedManStudios.Forge.Networking.Generated;
using UnityEngine;

namespace BeardedManStudios.Forge.Networking.Unity
{
	public partial class NetworkManager : MonoBehaviour, INetworkManager
	{
		// Every manager of the process, one per peer, so a mirror is created by its own peer's manager.
		private static readonly List<NetworkManager> managers = new List<NetworkManager>();

		/// <summary>
		/// Set by the first manager to wake; cleared when that manager is destroyed, and never
		/// passed on to another.
		/// </summary>
		public static NetworkManager Instance { get; private set; }

		// The prefabs of each network object, by create code.
		public GameObject[] EnemyNetworkObject = null;
		public GameObject[] FishNetworkObject = null;
		public GameObject[] PickupNetworkObject = null;
		public GameObject[] PlayerNetworkObject = null;
		public GameObject[] PlayerInfoPanelNetworkObject = null;
		public GameObject[] WorldNetworkObject = null;

		public NetWorker Networker { get; private set; }
		/// <summary>
		/// False until Initialize supplies a NetWorker.
		/// </summary>
		public bool IsServer { get { return Networker != null && Networker.IsServer; } }
		/// <summary>
		/// Raised both for locally created objects and for mirrors.
		/// </summary>
		public event Action<INetworkBehavior, NetworkObject> objectInitialized;

		private void Awake()
		{
			if (Instance == null)
				Instance = this;
			managers.Add(this);
			// Survives scene loads and stays in managers until destroyed.
			DontDestroyOnLoad(gameObject);
		}

		private void OnDestroy()
		{
			managers.Remove(this);
			if (Instance == this)
				Instance = null;
		}

		public void Initialize(NetWorker networker)
		{
			Networker = networker;
			// The factory is static, so a later Initialize replaces it. It looks managers up by
			// NetWorker, so any instance of it serves all managers.
			NetworkObject.Factory = new Factory();
		}

		public void Disconnect()
		{
			if (Networker != null)
				Networker.Disconnect(false);
		}

		public EnemyBehavior InstantiateEnemy(int index = 0, Vector3? position = null) { return Create<EnemyBehavior>(EnemyNetworkObject, index, position); }
		public FishBehavior InstantiateFish(int index = 0, Vector3? position = null) { return Create<FishBehavior>(FishNetworkObject, index, position); }
		public PickupBehavior InstantiatePickup(int index = 0, Vector3? position = null) { return Create<PickupBehavior>(PickupNetworkObject, index, position); }
		public PlayerBehavior InstantiatePlayer(int index = 0, Vector3? position = null) { return Create<PlayerBehavior>(PlayerNetworkObject, index, position); }
		public PlayerInfoPanelBehavior InstantiatePlayerInfoPanel(int index = 0, Vector3? position = null) { return Create<PlayerInfoPanelBehavior>(PlayerInfoPanelNetworkObject, index, position); }
		public WorldBehavior InstantiateWorld(int index = 0, Vector3? position = null) { return Create<WorldBehavior>(WorldNetworkObject, index, position); }

		// Instantiates the prefab, creates its network object (the position goes in the metadata,
		// flag 0x01, for the other peers) and hands the object to the behaviour.
		private T Create<T>(GameObject[] prefabs, int index, Vector3? position) where T : NetworkBehavior
		{
			// index must lie inside prefabs; it is not checked here.
			GameObject go = Instantiate(prefabs[index]);
			T behavior = go.GetComponent<T>();
			byte[] metadata = null;
			if (position != null)
			{
				go.transform.position = position.Value;
				BMSByte data = new BMSByte();
				// Writes flag 0x01 and then the position, the layout FishBehavior's Initialize
				// reads. With no position the metadata is null, and such a behaviour skips the
				// transform step.
				ObjectMapper.Instance.MapBytes(data, (byte)0x01, position.Value);
				metadata = data.CompressBytes();
			}

			// The prefab index doubles as the create code, which Spawn on other peers uses to pick
			// the same prefab.
			NetworkObject obj = behavior.CreateNetworkObject(Networker, index, metadata);
			behavior.Initialize(obj);
			objectInitialized?.Invoke(behavior, obj);
			return behavior;
		}

		private GameObject[] Prefabs(int identity)
		{
			switch (identity)
			{
				case Generated.EnemyNetworkObject.IDENTITY: return EnemyNetworkObject;
				case Generated.FishNetworkObject.IDENTITY: return FishNetworkObject;
				case Generated.PickupNetworkObject.IDENTITY: return PickupNetworkObject;
				case Generated.PlayerNetworkObject.IDENTITY: return PlayerNetworkObject;
				case Generated.PlayerInfoPanelNetworkObject.IDENTITY: return PlayerInfoPanelNetworkObject;
				case Generated.WorldNetworkObject.IDENTITY: return WorldNetworkObject;
				default: return null;
			}
		}

		// A mirror of an object created on another peer: its prefab, attached to the network object.
		private void Spawn(NetworkObject obj)
		{
			GameObject[] prefabs = Prefabs(obj.UniqueIdentity);
			// An unknown identity, an out-of-range create code or an empty slot means no mirror is
			// created, and the network object stays without a behaviour.
			if (prefabs == null || obj.CreateCode < 0 || obj.CreateCode >= prefabs.Length || prefabs[obj.CreateCode] == null)
				return;

			// Takes the prefab's NetworkBehavior component and binds it to the received object.
			NetworkBehavior behavior = Instantiate(prefabs[obj.CreateCode]).GetComponent<NetworkBehavior>();
			behavior.Initialize(obj);
			objectInitialized?.Invoke(behavior, obj);
		}

		private sealed class Factory : INetworkObjectFactory
		{
			public void NetworkCreateObject(NetWorker networker, int identity, uint id, FrameStream frame)
			{
				NetworkObject obj;
				switch (identity)
				{
					case Generated.EnemyNetworkObject.IDENTITY: obj = new Generated.EnemyNetworkObject(networker, id, frame); break;
					case Generated.FishNetworkObject.IDENTITY: obj = new Generated.FishNetworkObject(networker, id, frame); break;
					case Generated.PickupNetworkObject.IDENTITY: obj = new Generated.PickupNetworkObject(networker, id, frame); break;
					case Generated.PlayerNetworkObject.IDENTITY: obj = new Generated.PlayerNetworkObject(networker, id, frame); break;
					case Generated.PlayerInfoPanelNetworkObject.IDENTITY: obj = new Generated.PlayerInfoPanelNetworkObject(networker, id, frame); break;
					case Generated.WorldNetworkObject.IDENTITY: obj = new Generated.WorldNetworkObject(networker, id, frame); break;
					// Unknown identities are dropped before any network object is built.
					default: return;
				}

				// Picks the first manager whose Networker is the receiving one. If there is none,
				// the object is built but no mirror is spawned.
				NetworkManager manager = managers.Find(m => m.Networker == networker);
				if (manager != null)
					manager.Spawn(obj);
			}
		}
	}
}
