// Stand-in for the Unity engine: Camera (orthographic, centred on its transform; renders nothing).
namespace UnityEngine
{
	public partial class Camera : Behaviour
	{
		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c != null && c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}
		public virtual float orthographicSize { get; set; } = 5f;
		public virtual float aspect => Screen.width > 0 && Screen.height > 0 ? (float)Screen.width / Screen.height : 16f / 9f;
		public virtual DepthTextureMode depthTextureMode { get; set; }

		/// <summary>
		/// Every camera is treated as orthographic and unrotated here, while Unity uses the
		/// camera's projection and rotation.
		/// </summary>
		public virtual Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float w = Screen.width > 0 ? Screen.width : 1, h = Screen.height > 0 ? Screen.height : 1;
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x / w - 0.5f) * 2f * orthographicSize * aspect, c.y + (position.y / h - 0.5f) * 2f * orthographicSize, c.z + position.z);
		}

		public virtual Ray ScreenPointToRay(Vector3 pos)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0f)), Vector3.forward);
		}
	}
}
