// Stand-in for Forge networking: UDPServer, the host of an in-process session (no socket).
namespace BeardedManStudios.Forge.Networking
{
	public class UDPServer : NetWorker, IServer
	{
		public const ushort DEFAULT_PORT = 15937;

		public void Connect(string host = "0.0.0.0", ushort port = DEFAULT_PORT) { Host(host, port); }
	}
}
