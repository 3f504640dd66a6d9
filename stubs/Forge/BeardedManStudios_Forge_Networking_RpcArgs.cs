// Stand-in for Forge networking: RpcArgs, the arguments of a received RPC, read in order.
namespace BeardedManStudios.Forge.Networking
{
	public partial class RpcArgs
	{
		private readonly object[] args;
		private int next;

		internal RpcArgs(object[] args, RPCInfo info)
		{
			this.args = args;
			Info = info;
		}

		public RPCInfo Info { get; private set; }

		public T GetNext<T>() { return (T)args[next++]; }
	}
}
