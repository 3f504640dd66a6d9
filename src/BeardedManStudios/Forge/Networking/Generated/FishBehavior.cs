using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BeardedManStudios.Forge.Networking;
using BeardedManStudios.Forge.Networking.Unity;
using BeardedManStudios.Forge.Networking.Generated;

namespace BeardedManStudios.Forge.Networking.Generated
{
	public abstract partial class FishBehavior : NetworkBehavior
	{
		public FishNetworkObject networkObject;
		protected override void InitializedTransform() { throw new System.NotImplementedException(); }
		public override void Initialize(NetworkObject obj) { throw new System.NotImplementedException(); }
		public override void Initialize(NetWorker networker, byte[] metadata = null) { throw new System.NotImplementedException(); }
		public override NetworkObject CreateNetworkObject(NetWorker networker, int createCode, byte[] metadata = null) { throw new System.NotImplementedException(); }
		public abstract void NetworkInitialize(RpcArgs args);
		public abstract void TargetBobber(RpcArgs args);
		public abstract void TransferOwnership(RpcArgs args);
	}
}
