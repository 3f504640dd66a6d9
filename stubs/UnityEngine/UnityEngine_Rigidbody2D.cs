// Stand-in for the Unity engine: Rigidbody2D (moves its transform by its velocity each physics step, damped by drag; no gravity, no solid contacts).
namespace UnityEngine
{
	public partial class Rigidbody2D : Component
	{
		private Vector2 _force;
		public virtual Vector2 velocity { get; set; }
		public virtual float mass { get; set; } = 1f;
		/// <summary>Linear drag as the prefab's inspector sets it (Unity's damping of the velocity each step).</summary>
		public virtual float drag { get; set; }
		public virtual Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
		public virtual void AddForce(Vector2 force) { _force += force; }

		internal void Simulate(float dt)
		{
			if (!gameObject.activeInHierarchy) return;
			velocity += _force / mass * dt;
			_force = Vector2.zero;
			velocity *= 1f / (1f + dt * drag);
			if (velocity.x != 0f || velocity.y != 0f)
				transform.position += (Vector3)(velocity * dt);
		}
	}
}
