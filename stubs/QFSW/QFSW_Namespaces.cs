// Stand-in for Quantum Console: namespaces the game imports.
namespace QFSW.QC.Actions { internal static class NamespaceMarker { } }
namespace QFSW.QC.Suggestors.Tags { internal static class NamespaceMarker { } }
namespace QFSW.QC.Utilities { internal static class NamespaceMarker { } }
