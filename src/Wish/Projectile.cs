using UnityEngine;

namespace Wish
{
	/// <summary>
	/// A shot fired by ProjectileManager: its Rigidbody2D carries it and its DamageSource hits.
	/// </summary>
	public class Projectile : MonoBehaviour
	{
	}
}
