// Stand-in for Forge networking: TCPClientBase, a peer joining an in-process session (no socket).
namespace BeardedManStudios.Forge.Networking
{
	public abstract partial class TCPClientBase : NetWorker
	{
		public void Connect(string host, ushort port = UDPServer.DEFAULT_PORT) { Initialize(host, port); }

		protected virtual void Initialize(string host, ushort port, bool pendCreates = true) { Join(host, port); }

		public void SetPort(ushort port) { Port = port; }
	}
}
