// Stand-in for the Unity engine: LineRenderer (keeps its points; draws nothing).
using System;

namespace UnityEngine
{
	public partial class LineRenderer : Renderer
	{
		private Vector3[] _positions = new Vector3[2];
		public virtual int positionCount
		{
			get => _positions.Length;
			set => Array.Resize(ref _positions, Math.Max(0, value));
		}
		public virtual void SetPositions(Vector3[] positions)
		{
			Array.Copy(positions, _positions, Math.Min(positions.Length, _positions.Length));
		}
		public virtual Vector3 GetPosition(int index) { return _positions[index]; }
	}
}
