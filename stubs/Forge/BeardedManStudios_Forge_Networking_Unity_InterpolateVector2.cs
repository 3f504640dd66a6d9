// Stand-in for Forge networking: InterpolateVector2.
namespace BeardedManStudios.Forge.Networking.Unity
{
	public partial class InterpolateVector2 : Interpolated<Vector2>
	{
		protected override Vector2 Lerp(Vector2 from, Vector2 to, float t) { return Vector2.Lerp(from, to, t); }
	}
}
