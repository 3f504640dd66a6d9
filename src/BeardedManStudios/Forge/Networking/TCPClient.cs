using System.Net.Sockets;

namespace BeardedManStudios.Forge.Networking
{
	/// <summary>
	/// A TCP client that allows the Unity component to easily connect to TCP
	/// inside of the Forge Networking platform for communicating
	/// with TCP Host.
	/// </summary>
	public class TCPClient : TCPClientBase
	{
        /// <summary>
        /// Runs the base setup first, then applies the port through InitializeTCPClient.
        /// </summary>
        protected override void Initialize(string host, ushort port, bool pendCreates = true) 
        {
            base.Initialize(host, port, pendCreates);
            InitializeTCPClient(host, port);
        }

		protected void InitializeTCPClient(string host, ushort port)
		{
			SetPort(port);
		}
    }
}
