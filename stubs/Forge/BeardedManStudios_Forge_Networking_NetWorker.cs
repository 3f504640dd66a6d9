// Stand-in for Forge networking: NetWorker, one peer of an in-process session. A server registers
// under its address and port (only a key: no socket is opened); clients join it through that key.
// Everything a peer sends to the others is queued on the server and delivered on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace BeardedManStudios.Forge.Networking
{
	public abstract partial class NetWorker
	{
		private static readonly Dictionary<string, NetWorker> servers = new Dictionary<string, NetWorker>();

		internal NetWorker server;
		internal readonly List<NetWorker> peers = new List<NetWorker>();
		private readonly List<Action> outbox = new List<Action>();
		internal readonly List<NetworkObject.BufferedRpc> bufferedRpcs = new List<NetworkObject.BufferedRpc>();
		private uint nextObjectId = 1;
		private uint nextPlayerId = 1;
		private string key;

		protected NetWorker()
		{
			Unity.MainThreadManager.Hook();
			NetworkObjects = new Dictionary<uint, NetworkObject>();
		}

		public bool IsServer { get { return this is IServer; } }
		public bool IsConnected { get; private set; }
		public ushort Port { get; protected set; }
		public int ProximityDistance { get; set; }
		public ulong BandwidthIn { get; internal set; }
		public ulong BandwidthOut { get; internal set; }
		public NetworkingPlayer Me { get; private set; }
		public Dictionary<uint, NetworkObject> NetworkObjects { get; private set; }

		public event PlayerEvent playerAccepted;
		public event PlayerEvent playerDisconnected;
		public event NetworkingEvent disconnected;

		internal static ulong Timestep { get { return (ulong)(Time.time * 1000); } }

		private static string Key(string host, ushort port) { return host + ":" + port; }

		/// <summary>Opens the session as its server under host:port.</summary>
		protected void Host(string host, ushort port)
		{
			key = Key(host, port);
			Port = port;
			server = this;
			Me = new NetworkingPlayer(0, host, true, this);
			peers.Add(this);
			servers[key] = this;
			IsConnected = true;
		}

		/// <summary>Joins the server registered under host:port; stays unconnected when there is none.</summary>
		protected void Join(string host, ushort port)
		{
			Port = port;
			if (IsConnected || !servers.TryGetValue(Key(host, port), out NetWorker found))
				return;
			server = found;
			Me = new NetworkingPlayer(found.nextPlayerId++, host, false, this);
			found.peers.Add(this);
			IsConnected = true;
			NetworkingPlayer player = Me;
			found.Post(() =>
			{
				if (!IsConnected)
					return;
				found.SyncTo(this);
				found.playerAccepted?.Invoke(player, found);
			});
		}

		public virtual void Disconnect(bool forced)
		{
			if (!IsConnected)
				return;
			IsConnected = false;
			if (IsServer)
			{
				servers.Remove(key);
				foreach (NetWorker peer in peers.Where(p => p != this).ToArray())
				{
					peer.IsConnected = false;
					peer.NetworkObjects.Clear();
					Unity.MainThreadManager.Run(() => peer.disconnected?.Invoke(peer));
				}
				peers.Clear();
			}
			else
			{
				NetWorker host = server;
				NetworkingPlayer player = Me;
				host.peers.Remove(this);
				host.Post(() =>
				{
					player.OnDisconnected(host);
					host.playerDisconnected?.Invoke(player, host);
				});
			}
			NetworkObjects.Clear();
			disconnected?.Invoke(this);
		}

		/// <summary>Nothing waits for an object's creation in this stand-in: creations are never deferred.</summary>
		public void FlushCreateActions(NetworkObject obj) { }

		internal uint NextObjectId() { return server != null ? server.nextObjectId++ : nextObjectId++; }

		/// <summary>Queues a delivery to the other peers, made on the server's next tick.</summary>
		internal void Post(Action action)
		{
			if (server != null && server.IsConnected)
				server.outbox.Add(action);
		}

		/// <summary>The peers of this peer's session other than itself.</summary>
		internal IEnumerable<NetWorker> Others()
		{
			if (server == null || !IsConnected)
				return Enumerable.Empty<NetWorker>();
			return server.peers.Where(p => p != this).ToArray();
		}

		/// <summary>Mirrors every object of the session on a joining peer, then replays the buffered RPCs.</summary>
		private void SyncTo(NetWorker joiner)
		{
			var sources = new SortedDictionary<uint, NetworkObject>();
			foreach (NetWorker peer in peers)
				foreach (NetworkObject obj in peer.NetworkObjects.Values)
					if (!sources.ContainsKey(obj.NetworkId) || obj.IsOwner)
						sources[obj.NetworkId] = obj;
			foreach (NetworkObject obj in sources.Values)
				obj.MirrorOn(joiner);
			foreach (NetworkObject.BufferedRpc rpc in bufferedRpcs.ToArray())
				rpc.DeliverTo(joiner);
		}

		/// <summary>One network step of every session: queued deliveries, dirty fields, interpolation.</summary>
		internal static void TickAll()
		{
			foreach (NetWorker host in servers.Values.ToArray())
				host.Tick();
		}

		private void Tick()
		{
			Action[] actions = outbox.ToArray();
			outbox.Clear();
			foreach (Action action in actions)
				action();

			foreach (NetWorker peer in peers.ToArray())
				foreach (NetworkObject obj in peer.NetworkObjects.Values.ToArray())
					obj.SendDirtyFields();
			foreach (NetWorker peer in peers.ToArray())
				foreach (NetworkObject obj in peer.NetworkObjects.Values.ToArray())
					obj.InterpolateUpdate();
		}
	}
}
