// Stand-in for Odin Inspector: a namespace the game imports.
namespace Sirenix.Serialization { internal static class NamespaceMarker { } }
