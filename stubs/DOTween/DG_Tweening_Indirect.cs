// Stand-in for DOTween: the delegates of its signatures, and namespaces the game imports.
namespace DG.Tweening
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
	public delegate void TweenCallback();
	public delegate void TweenCallback<in T>(T value);
}
namespace DG.Tweening.Core { internal static class NamespaceMarker { } }
namespace DG.Tweening.Core.Enums { internal static class NamespaceMarker { } }
namespace DG.Tweening.Plugins.Options { internal static class NamespaceMarker { } }
