// Stand-in for the Unity engine: Matrix4x4 (a translation, rotation and scale, as the game builds it).
namespace UnityEngine
{
	public partial struct Matrix4x4
	{
		private Vector3 _position;
		private Quaternion _rotation;
		private Vector3 _scale;
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) { return new Matrix4x4 { _position = pos, _rotation = q, _scale = s }; }
		public Vector3 MultiplyPoint3x4(Vector3 point) { return _rotation * Vector3.Scale(point, _scale) + _position; }
	}
}
