// Stand-in for Forge networking: Interpolated, a value that moves from current towards target.
namespace BeardedManStudios.Forge.Networking.Unity
{
	public partial class Interpolated<T>
	{
		public T current;
		public T target;
		public float LerpT { get; set; }
		public bool Enabled { get; set; }
		public ulong Timestep { get; set; }

		/// <summary>The target when disabled; otherwise current moved by LerpT towards the target.</summary>
		public virtual T Interpolate()
		{
			if (!Enabled)
				return target;
			current = Lerp(current, target, LerpT);
			return current;
		}

		protected virtual T Lerp(T from, T to, float t)
		{
			object a = from, b = to;
			if (a is float fa && b is float fb)
				return (T)(object)(fa + (fb - fa) * t);
			return to;
		}
	}
}
