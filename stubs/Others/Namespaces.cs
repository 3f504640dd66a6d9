// Stand-ins for asset-store packages the game imports and does not otherwise use: their namespaces only.
namespace Animancer.FSM { internal static class NamespaceMarker { } }
namespace Coffee.UIEffects { internal static class NamespaceMarker { } }
namespace CredStuff { internal static class NamespaceMarker { } }
namespace Doubled { internal static class NamespaceMarker { } }
namespace Doubled.Attributes { internal static class NamespaceMarker { } }
namespace MalbersAnimations { internal static class NamespaceMarker { } }
namespace TinyGiantStudio.Text { internal static class NamespaceMarker { } }
