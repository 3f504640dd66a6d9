using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BeardedManStudios.Forge.Networking;
using BeardedManStudios.Forge.Networking.Unity;
using BeardedManStudios.Forge.Networking.Generated;

namespace BeardedManStudios.Forge.Networking.Unity
{
	public partial class NetworkManager : MonoBehaviour
	{
		public static NetworkManager Instance { get; set; }
		public virtual NetWorker Networker { get; set; }
		public virtual bool IsServer { get; set; }
		public event Action<INetworkBehavior, NetworkObject> objectInitialized;
		public virtual void Disconnect() { throw new System.NotImplementedException(); }
		public virtual EnemyBehavior InstantiateEnemy(int index = 0, Vector3? position = null) { throw new System.NotImplementedException(); }
		public virtual FishBehavior InstantiateFish(int index = 0, Vector3? position = null) { throw new System.NotImplementedException(); }
		public virtual PlayerBehavior InstantiatePlayer(int index = 0, Vector3? position = null) { throw new System.NotImplementedException(); }
		public virtual PickupBehavior InstantiatePickup(int index = 0, Vector3? position = null) { throw new System.NotImplementedException(); }
		public virtual WorldBehavior InstantiateWorld(int index = 0, Vector3? position = null) { throw new System.NotImplementedException(); }
	}
}
