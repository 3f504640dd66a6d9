// Stand-in for Forge networking: MultiplayerMenu, the library's example menu: hosts or joins an
// in-process session and hands the networker to a new network manager.
using BeardedManStudios.Forge.Networking;
using BeardedManStudios.Forge.Networking.Unity;

public partial class MultiplayerMenu : MonoBehaviour
{
	public string ipAddress = "127.0.0.1";
	public ushort portNumber = UDPServer.DEFAULT_PORT;
	/// <summary>The network manager prefab, instantiated once connected.</summary>
	public GameObject networkManager;

	public void HostServer()
	{
		UDPServer server = new UDPServer();
		server.Connect(ipAddress, portNumber);
		Connected(server);
	}

	public void Connect()
	{
		UDPClient client = new UDPClient();
		client.Connect(ipAddress, portNumber);
		if (!client.IsConnected)
		{
			Debug.Log("No server at " + ipAddress + ":" + portNumber);
			return;
		}
		Connected(client);
	}

	private void Connected(NetWorker networker)
	{
		if (networkManager == null)
			return;
		Instantiate(networkManager).GetComponent<INetworkManager>().Initialize(networker);
	}
}
