// The game's networking namespaces, which four scripts import; none of their types is in these sources.
namespace WishNetworking { }
namespace WishNetworking.Client { }
