namespace ZeroFormatter.Interfaces { internal static class NamespaceMarker { } }
