// Stand-in for the Unity engine: Renderer (keeps its state; draws nothing). Reading material gives
// this renderer its own copy of the shared one, as Unity does.
using UnityEngine.Rendering;

namespace UnityEngine
{
	public partial class Renderer : Component
	{
		private Material _shared;
		private bool _instanced;
		public virtual bool enabled { get; set; } = true;
		public virtual Material material
		{
			get
			{
				if (!_instanced)
				{
					_shared = _shared != null ? new Material(_shared) : new Material();
					_instanced = true;
				}
				return _shared;
			}
			set
			{
				_shared = value;
				_instanced = true;
			}
		}
		public virtual Material sharedMaterial
		{
			get => _shared;
			set
			{
				_shared = value;
				_instanced = false;
			}
		}
		public virtual ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
		public virtual bool receiveShadows { get; set; } = true;
		public virtual int sortingOrder { get; set; }
	}
}
