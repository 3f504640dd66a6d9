// Stand-in for Forge networking: Vector, the library's plain position triple.
namespace BeardedManStudios
{
	public partial struct Vector
	{
		public float x, y, z;

		public Vector(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}
}
