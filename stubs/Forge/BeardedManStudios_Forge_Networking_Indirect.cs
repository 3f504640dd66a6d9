// Stand-in for Forge networking: the event delegates of its signatures.
namespace BeardedManStudios.Forge.Networking
{
	public delegate void NetworkingEvent(NetWorker sender);
	public delegate void PlayerEvent(NetworkingPlayer player, NetWorker sender);
}
