// Stand-in for Forge networking: InterpolateVector3.
namespace BeardedManStudios.Forge.Networking.Unity
{
	public partial class InterpolateVector3 : Interpolated<Vector3>
	{
		protected override Vector3 Lerp(Vector3 from, Vector3 to, float t) { return Vector3.Lerp(from, to, t); }
	}
}
