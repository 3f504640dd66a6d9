/*
 * All overloads route to two instantiators. Each spawns a copy of a prefab at a position with
 * identity rotation and schedules its destruction after the given seconds, 2 by default. Awake
 * assigns the singleton, so the last manager to wake becomes Instance.
 */
using UnityEngine;

namespace Wish
{
	/// <summary>
	/// Spawns particle and animation effects that destroy themselves after a time.
	/// </summary>
	public class ParticleManager : MonoBehaviour
	{
		private const float DefaultDuration = 2f;

		public static ParticleManager Instance { get; private set; }

		[SerializeField] private ParticleSystem _expParticle;

		public ParticleSystem expParticle => _expParticle;

		private void Awake()
		{
			Instance = this;
		}

		public ParticleSystem InstantiateParticle(ParticleSystem particle, Vector3 position)
		{
			return InstantiateParticle(particle, position, DefaultDuration, null);
		}

		public ParticleSystem InstantiateParticle(ParticleSystem particle, Vector3 position, float duration)
		{
			return InstantiateParticle(particle, position, duration, null);
		}

		public ParticleSystem InstantiateParticle(ParticleSystem particle, Vector3 position, float duration, Transform parent)
		{
			// Parent is optional; with null the copy sits at the scene root. The returned instance
			// can still be changed before the timed Destroy fires.
			ParticleSystem instance = Instantiate(particle, position, Quaternion.identity, parent);
			Destroy(instance.gameObject, duration);
			return instance;
		}

		public void InstantiateAnimation(GameObject animation, Vector3 position)
		{
			InstantiateAnimation(animation, position, DefaultDuration);
		}

		public void InstantiateAnimation(GameObject animation, Vector3 position, float duration)
		{
			// Animations get no parent and no return value.
			GameObject instance = Instantiate(animation, position, Quaternion.identity);
			Destroy(instance, duration);
		}
	}
}
