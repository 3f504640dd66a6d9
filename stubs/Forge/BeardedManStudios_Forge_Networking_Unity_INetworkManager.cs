// Stand-in for Forge networking: what the menu calls on the scene's network manager once connected
// (the manager itself is generated with the game's network objects).
namespace BeardedManStudios.Forge.Networking.Unity
{
	public interface INetworkManager
	{
		void Initialize(NetWorker networker);
	}
}
