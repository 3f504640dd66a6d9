// Stand-in for Forge networking: FrameStream, what a peer receives to create its mirror of a network object.
namespace BeardedManStudios.Forge.Networking.Frame
{
	public abstract partial class FrameStream
	{
		internal NetworkingPlayer Owner;
		internal int CreateCode;
		internal byte[] Metadata;
		internal byte[] Payload;
	}

	internal sealed class CreateFrame : FrameStream
	{
	}
}
