// Stand-in for the Unity engine: MeshFilter (the mesh a renderer would draw).
namespace UnityEngine
{
	public partial class MeshFilter : Component
	{
		public virtual Mesh mesh
		{
			get
			{
				if (sharedMesh == null) sharedMesh = new Mesh();
				return sharedMesh;
			}
			set => sharedMesh = value;
		}
		public virtual Mesh sharedMesh { get; set; }
	}
}
