// Stand-in for Forge networking: NetworkObject, a networked object mirrored by id on every peer of
// the session: RPCs by receiver, dirty fields each tick, ownership and destroy.
using System;
using System.Collections.Generic;
using System.Linq;
using BeardedManStudios.Forge.Networking.Frame;

namespace BeardedManStudios.Forge.Networking
{
	/// <summary>Creates a peer's mirror of an object created elsewhere (the generated NetworkManager's factory).</summary>
	public interface INetworkObjectFactory
	{
		void NetworkCreateObject(NetWorker networker, int identity, uint id, FrameStream frame);
	}

	public abstract partial class NetworkObject
	{
		public static INetworkObjectFactory Factory { get; set; }

		public byte[] readDirtyFlags;
		public BMSByte dirtyFieldsData = new BMSByte();
		public bool hasDirtyFields;

		private readonly List<Action<RpcArgs>> rpcs = new List<Action<RpcArgs>>();
		private readonly List<Type[]> rpcTypes = new List<Type[]>();
		private bool destroyed;

		public NetworkObject() { }

		public NetworkObject(NetWorker networker, INetworkBehavior networkBehavior = null, int createCode = 0, byte[] metadata = null)
		{
			Networker = networker;
			CreateCode = createCode;
			Metadata = metadata;
			Owner = networker.Me;
			IsOwner = true;
			NetworkId = networker.NextObjectId();
			networker.NetworkObjects[NetworkId] = this;
			networker.Post(() =>
			{
				foreach (NetWorker peer in networker.Others())
					MirrorOn(peer);
			});
		}

		public NetworkObject(NetWorker networker, uint serverId, FrameStream frame)
		{
			Networker = networker;
			NetworkId = serverId;
			CreateCode = frame.CreateCode;
			Metadata = frame.Metadata;
			Owner = frame.Owner;
			IsOwner = Owner == networker.Me;
			networker.NetworkObjects[NetworkId] = this;
			ReadPayload(new BMSByte().Clone(frame.Payload), NetWorker.Timestep);
		}

		public abstract int UniqueIdentity { get; }
		public bool IsOwner { get; private set; }
		private INetworkBehavior attachedBehavior;
		public INetworkBehavior AttachedBehavior
		{
			get { return attachedBehavior; }
			set
			{
				attachedBehavior = value;
				if (value is NetworkBehavior behavior)
					behavior.Attached = this;
			}
		}
		public uint NetworkId { get; private set; }
		public int CreateCode { get; private set; }
		public byte[] Metadata { get; private set; }
		public NetWorker Networker { get; private set; }
		public NetworkingPlayer Owner { get; private set; }
		public bool IsServer { get { return Networker.IsServer; } }
		public int UpdateInterval { get; set; }
		public int UpdateCount { get; set; }
		public event NetworkingEvent onDestroy;

		protected virtual void OwnershipChanged() { }
		protected abstract BMSByte WritePayload(BMSByte data);
		protected abstract void ReadPayload(BMSByte payload, ulong timestep);
		protected abstract BMSByte SerializeDirtyFields();
		protected abstract void ReadDirtyFields(BMSByte data, ulong timestep);
		public abstract void InterpolateUpdate();

		/// <summary>Creates are never held back here, so there is no buffer to release.</summary>
		public void ReleaseCreateBuffer() { }

		/// <summary>Registers the next RPC: its id is its position in registration order.</summary>
		public void RegisterRpc(string methodName, Action<RpcArgs> callback, params Type[] argumentTypes)
		{
			rpcs.Add(callback);
			rpcTypes.Add(argumentTypes);
		}

		public void SendRpc(byte methodId, Receivers receivers, params object[] args) { Send(null, methodId, receivers, args); }

		public void SendRpc(NetworkingPlayer targetPlayer, byte methodId, params object[] args) { Send(targetPlayer, methodId, Receivers.Others, args); }

		/// <summary>
		/// Sent on the same queued path as SendRpc here, so it is delivered like a reliable RPC; in
		/// Forge an unreliable RPC may be dropped.
		/// </summary>
		public void SendRpcUnreliable(byte methodId, Receivers receivers, params object[] args) { Send(null, methodId, receivers, args); }

		private void Send(NetworkingPlayer target, byte methodId, Receivers receivers, object[] args)
		{
			if (destroyed)
				return;
			CheckArguments(methodId, args);
			args = args.Select(a => a is byte[] bytes ? bytes.Clone() : a).ToArray();
			var rpc = new BufferedRpc(NetworkId, methodId, args, new RPCInfo { SendingPlayer = Networker.Me, TimeStep = NetWorker.Timestep }, receivers, target);

			if (rpc.Wants(Networker))
				Invoke(methodId, args, rpc.Info);
			if (target == null && (receivers == Receivers.AllBuffered || receivers == Receivers.OthersBuffered) && Networker.server != null)
				Networker.server.bufferedRpcs.Add(rpc);
			NetWorker sender = Networker;
			sender.Post(() =>
			{
				foreach (NetWorker peer in sender.Others())
					rpc.DeliverTo(peer);
			});
		}

		private void CheckArguments(byte methodId, object[] args)
		{
			if (methodId >= rpcTypes.Count)
				return;
			Type[] types = rpcTypes[methodId];
			if (args.Length != types.Length)
				throw new ArgumentException("RPC " + methodId + " takes " + types.Length + " arguments, not " + args.Length);
			for (int i = 0; i < args.Length; i++)
				if (args[i] != null && args[i].GetType() != types[i])
					throw new ArgumentException("RPC " + methodId + " argument " + i + " must be " + types[i] + ", not " + args[i].GetType());
		}

		private void Invoke(byte methodId, object[] args, RPCInfo info)
		{
			if (methodId < rpcs.Count)
				rpcs[methodId](new RpcArgs(args, info));
		}

		/// <summary>The server gives the object to a player, on every peer.</summary>
		public void AssignOwnership(NetworkingPlayer targetPlayer)
		{
			if (Networker.IsServer)
				ChangeOwner(targetPlayer);
		}

		/// <summary>This peer takes the object over, on every peer (the server allows it).</summary>
		public void TakeOwnership() { ChangeOwner(Networker.Me); }

		private void ChangeOwner(NetworkingPlayer player)
		{
			SetOwner(player);
			uint id = NetworkId;
			NetWorker sender = Networker;
			sender.Post(() =>
			{
				foreach (NetWorker peer in sender.Others())
					if (peer.NetworkObjects.TryGetValue(id, out NetworkObject obj))
						obj.SetOwner(player);
			});
		}

		private void SetOwner(NetworkingPlayer player)
		{
			Owner = player;
			IsOwner = player == Networker.Me;
			OwnershipChanged();
		}

		/// <summary>Destroys the object here and on every other peer.</summary>
		public void Destroy()
		{
			if (destroyed)
				return;
			uint id = NetworkId;
			NetWorker sender = Networker;
			sender.server?.bufferedRpcs.RemoveAll(r => r.ObjectId == id);
			DestroyHere();
			sender.Post(() =>
			{
				foreach (NetWorker peer in sender.Others())
					if (peer.NetworkObjects.TryGetValue(id, out NetworkObject obj))
						obj.DestroyHere();
			});
		}

		private void DestroyHere()
		{
			if (destroyed)
				return;
			destroyed = true;
			Networker.NetworkObjects.Remove(NetworkId);
			onDestroy?.Invoke(Networker);
		}

		/// <summary>Creates this object's mirror on a peer that lacks it, with the current field values.</summary>
		internal void MirrorOn(NetWorker peer)
		{
			if (destroyed || peer.NetworkObjects.ContainsKey(NetworkId) || Factory == null)
				return;
			FrameStream frame = new CreateFrame { Owner = Owner, CreateCode = CreateCode, Metadata = Metadata, Payload = WritePayload(new BMSByte()).CompressBytes() };
			Factory.NetworkCreateObject(peer, UniqueIdentity, NetworkId, frame);
		}

		/// <summary>The owner's changed fields, read by every mirror.</summary>
		internal void SendDirtyFields()
		{
			// UpdateInterval is never read in this stub, so an owner's dirty fields go out on
			// every server tick, while Forge spaces these sends by that many milliseconds.
			if (!IsOwner || !hasDirtyFields || destroyed)
				return;
			hasDirtyFields = false;
			byte[] data = SerializeDirtyFields().CompressBytes();
			foreach (NetWorker peer in Networker.Others())
			{
				if (!peer.NetworkObjects.TryGetValue(NetworkId, out NetworkObject mirror))
					continue;
				// Only dirty-field bytes are counted here; RPCs and creates add nothing to either
				// counter, whereas Forge counts all traffic sent and received.
				Networker.BandwidthOut += (ulong)data.Length;
				peer.BandwidthIn += (ulong)data.Length;
				mirror.ReadDirtyFields(new BMSByte().Clone(data), NetWorker.Timestep);
			}
		}

		/// <summary>An RPC as sent, delivered to the peers its receivers name (and replayed to joiners when buffered).</summary>
		internal sealed class BufferedRpc
		{
			public readonly uint ObjectId;
			private readonly byte methodId;
			private readonly object[] args;
			public readonly RPCInfo Info;
			private readonly Receivers receivers;
			private readonly NetworkingPlayer target;

			public BufferedRpc(uint objectId, byte methodId, object[] args, RPCInfo info, Receivers receivers, NetworkingPlayer target)
			{
				ObjectId = objectId;
				this.methodId = methodId;
				this.args = args;
				Info = info;
				this.receivers = receivers;
				this.target = target;
			}

			public bool Wants(NetWorker peer)
			{
				if (target != null)
					return target == peer.Me;
				bool self = peer.Me == Info.SendingPlayer;
				switch (receivers)
				{
					case Receivers.All:
					case Receivers.AllBuffered:
						return true;
					case Receivers.Server:
						return peer.IsServer;
					// OthersProximity falls here and reaches every other peer, because this stub
					// ignores ProximityDistance and ProximityLocation, which Forge uses to leave
					// out distant players.
					default:
						return !self;
				}
			}

			public void DeliverTo(NetWorker peer)
			{
				if (peer.Me != Info.SendingPlayer && Wants(peer) && peer.NetworkObjects.TryGetValue(ObjectId, out NetworkObject obj))
					obj.Invoke(methodId, args, Info);
			}
		}
	}
}
