/*
 * Carries the sending player and time step of a received RPC.
 */
namespace BeardedManStudios.Forge.Networking
{
    public struct RPCInfo
    {
        public NetworkingPlayer SendingPlayer { get; set; }
        public ulong TimeStep { get; set; }
    }
}
