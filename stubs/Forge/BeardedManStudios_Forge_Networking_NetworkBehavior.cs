// Stand-in for Forge networking: NetworkBehavior, the base of the generated behaviours.
using System;
using System.Collections.Generic;

namespace BeardedManStudios.Forge.Networking
{
	public abstract partial class NetworkBehavior : MonoBehaviour, INetworkBehavior
	{
		/// <summary>The library's helper RPCs take the ids below 5; the game sends none of them.</summary>
		private const int HELPER_RPC_COUNT = 5;

		public event Action<NetworkBehavior> networkStarted;
		public static Dictionary<uint, bool> skipAttachIds = new Dictionary<uint, bool>();
		public int TempAttachCode { get; set; }
		/// <summary>The network object this behaviour is attached to.</summary>
		internal NetworkObject Attached { get; set; }

		public abstract void Initialize(NetworkObject obj);
		public abstract void Initialize(NetWorker networker, byte[] metadata = null);
		public abstract NetworkObject CreateNetworkObject(NetWorker networker, int createCode, byte[] metadata = null);
		protected abstract void InitializedTransform();

		protected virtual void CompleteRegistration() { }

		protected virtual void NetworkStart()
		{
			CompleteRegistration();
			networkStarted?.Invoke(this);
		}

		public void SetupHelperRpcs(NetworkObject networkObject)
		{
			for (int i = 0; i < HELPER_RPC_COUNT; i++)
				networkObject.RegisterRpc("Helper" + i, args => { });
		}

		/// <summary>Attaches the child network behaviours of a mirrored object to the ids that follow its own.</summary>
		public void ProcessOthers(Transform obj, ref uint idOffset)
		{
			foreach (Transform child in obj)
			{
				foreach (NetworkBehavior behavior in child.GetComponents<NetworkBehavior>())
				{
					if (behavior.Attached == null && Attached != null && Attached.Networker.NetworkObjects.TryGetValue(idOffset, out NetworkObject found))
						behavior.Initialize(found);
					idOffset++;
				}
				ProcessOthers(child, ref idOffset);
			}
		}
	}
}
