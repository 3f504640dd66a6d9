// Stand-in for the Unity engine: base types the used ones derive from, and namespaces the game imports.
namespace UnityEngine
{
	public class YieldInstruction { }
	public class Collider : Component { public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero); public virtual bool enabled { get; set; } = true; }
	public enum LightShadowResolution { FromQualitySettings, Low, Medium, High, VeryHigh }
}
namespace UnityEngine.EventSystems { public class UIBehaviour : UnityEngine.MonoBehaviour { } }
namespace UnityEngine.UI { public class MaskableGraphic : Graphic { } }
namespace UnityEngine.Assertions { internal static class NamespaceMarker { } }
namespace UnityEngine.PlayerLoop { internal static class NamespaceMarker { } }
namespace UnityEngine.U2D { internal static class NamespaceMarker { } }
