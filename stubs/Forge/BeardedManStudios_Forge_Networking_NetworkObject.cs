// Stand-in for Forge networking: NetworkObject (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace BeardedManStudios.Forge.Networking
{
	public abstract partial class NetworkObject
	{
		public NetworkObject() { }
		public NetworkObject(NetWorker networker, INetworkBehavior networkBehavior = null, int createCode = 0, byte[] metadata = null) { }
		public NetworkObject(NetWorker networker, uint serverId, FrameStream frame) { }
		public abstract int UniqueIdentity { get; }
		public byte[] readDirtyFlags;
		public BMSByte dirtyFieldsData;
		public bool hasDirtyFields;
		public virtual bool IsOwner { get; set; }
		public virtual INetworkBehavior AttachedBehavior { get; set; }
		public virtual uint NetworkId { get; set; }
		public virtual byte[] Metadata { get; set; }
		public virtual NetWorker Networker { get; set; }
		public event NetworkingEvent onDestroy;
		protected virtual void OwnershipChanged() { throw new System.NotImplementedException(); }
		protected abstract BMSByte WritePayload(BMSByte data);
		protected abstract void ReadPayload(BMSByte payload, ulong timestep);
		protected abstract BMSByte SerializeDirtyFields();
		protected abstract void ReadDirtyFields(BMSByte data, ulong timestep);
		public abstract void InterpolateUpdate();
		public virtual void ReleaseCreateBuffer() { throw new System.NotImplementedException(); }
		public virtual void RegisterRpc(string methodName, Action<RpcArgs> callback, params Type[] argumentTypes) { throw new System.NotImplementedException(); }
		public virtual NetworkingPlayer Owner { get; set; }
		public virtual bool IsServer { get; set; }
		public virtual int UpdateInterval { get; set; }
		public virtual int UpdateCount { get; set; }
		public virtual void Destroy() { throw new System.NotImplementedException(); }
		public virtual void SendRpc(byte methodId, Receivers receivers, params object[] args) { throw new System.NotImplementedException(); }
		public virtual void SendRpc(NetworkingPlayer targetPlayer, byte methodId, params object[] args) { throw new System.NotImplementedException(); }
		public virtual void SendRpcUnreliable(byte methodId, Receivers receivers, params object[] args) { throw new System.NotImplementedException(); }
		public virtual void TakeOwnership() { throw new System.NotImplementedException(); }
		public virtual void AssignOwnership(NetworkingPlayer targetPlayer) { throw new System.NotImplementedException(); }
	}
}
