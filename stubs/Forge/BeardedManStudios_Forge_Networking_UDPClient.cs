// Stand-in for Forge networking: UDPClient, a peer joining an in-process session (no socket).
namespace BeardedManStudios.Forge.Networking
{
	public class UDPClient : NetWorker
	{
		public void Connect(string host, ushort port = UDPServer.DEFAULT_PORT) { Join(host, port); }
	}
}
