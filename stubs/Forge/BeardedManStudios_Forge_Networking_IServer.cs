// Stand-in for Forge networking: IServer, marks the networker that hosts the session.
namespace BeardedManStudios.Forge.Networking
{
	public interface IServer
	{
	}
}
