// Stand-in for Forge networking: NetworkingPlayer, one per peer, shared by every peer of the in-process session.
namespace BeardedManStudios.Forge.Networking
{
	public partial class NetworkingPlayer
	{
		internal NetworkingPlayer(uint networkId, string ip, bool isHost, NetWorker networker)
		{
			NetworkId = networkId;
			Ip = ip;
			IsHost = isHost;
			Networker = networker;
		}

		public uint NetworkId { get; private set; }
		public string Ip { get; private set; }
		public bool IsHost { get; private set; }
		public Vector ProximityLocation { get; set; }
		/// <summary>The peer this player plays on.</summary>
		internal NetWorker Networker { get; private set; }
		public event NetworkingEvent disconnected;

		internal void OnDisconnected(NetWorker sender) { disconnected?.Invoke(sender); }

		public override string ToString() { return "Player " + NetworkId + (IsHost ? " (host)" : ""); }
	}
}
