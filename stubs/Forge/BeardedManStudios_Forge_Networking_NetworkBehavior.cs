// Stand-in for Forge networking: NetworkBehavior (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace BeardedManStudios.Forge.Networking
{
	public abstract partial class NetworkBehavior : MonoBehaviour, INetworkBehavior
	{
		public event Action<NetworkBehavior> networkStarted;
		public static Dictionary<uint, bool> skipAttachIds;
		public virtual int TempAttachCode { get; set; }
		public abstract void Initialize(NetworkObject obj);
		public abstract void Initialize(NetWorker networker, byte[] metadata = null);
		public abstract NetworkObject CreateNetworkObject(NetWorker networker, int createCode, byte[] metadata = null);
		protected abstract void InitializedTransform();
		protected virtual void CompleteRegistration() { throw new System.NotImplementedException(); }
		protected virtual void NetworkStart() { throw new System.NotImplementedException(); }
		public virtual void SetupHelperRpcs(NetworkObject networkObject) { throw new System.NotImplementedException(); }
		public virtual void ProcessOthers(Transform obj, ref uint idOffset) { throw new System.NotImplementedException(); }
	}
}
