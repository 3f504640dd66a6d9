// Stand-in for the Unity engine: Mesh (keeps its geometry; nothing is drawn).
namespace UnityEngine
{
	public sealed partial class Mesh : Object
	{
		/// <summary>
		/// The getter returns this array itself, so editing its elements edits the mesh, whereas
		/// Unity returns a copy on each read.
		/// </summary>
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector3[] normals { get; set; } = new Vector3[0];

		public Bounds bounds
		{
			get
			{
				if (vertices == null || vertices.Length == 0) return default;
				Vector3 lo = vertices[0], hi = vertices[0];
				foreach (Vector3 v in vertices)
				{
					lo = new Vector3(Mathf.Min(lo.x, v.x), Mathf.Min(lo.y, v.y), Mathf.Min(lo.z, v.z));
					hi = new Vector3(Mathf.Max(hi.x, v.x), Mathf.Max(hi.y, v.y), Mathf.Max(hi.z, v.z));
				}
				return new Bounds((lo + hi) * 0.5f, hi - lo);
			}
		}

		/// <summary>Normals of the triangles' faces, averaged at each vertex.</summary>
		public void RecalculateNormals()
		{
			var n = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
				Vector3 face = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
				n[a] += face;
				n[b] += face;
				n[c] += face;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normals = n;
		}
	}
}
