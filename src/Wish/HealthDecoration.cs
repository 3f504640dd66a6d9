/*
 * Counts damage down from a configured maximum and removes the decoration once health reaches zero
 * or below. Awake seeds the current health and hides the bar. ReceiveDamage subtracts the damage,
 * turns the object red, shows the bar and calls Die when health runs out. Hits that arrive after
 * death report no hit and no damage.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Wish
{
	/// <summary>
	/// A decoration that takes hits until its health runs out, showing a health bar once hit.
	/// </summary>
	public class HealthDecoration : Decoration, IDamageReceiver
	{
		[Header("Health Settings")]
		[SerializeField] protected float health = 10f;
		[SerializeField] protected Slider _healthSlider;
		[SerializeField] protected AudioClip deathSound;
		protected float _currentHealth;

		protected override void Awake()
		{
			base.Awake();
			_currentHealth = health;
			if (_healthSlider)
				_healthSlider.gameObject.SetActive(false);
		}

		public DamageHit ReceiveDamage(DamageInfo damageInfo)
		{
			if (_currentHealth <= 0)
				return new DamageHit { hit = false, damageTaken = 0 };
			_currentHealth -= damageInfo.damage;
			SetRed();
			if (_healthSlider)
			{
				_healthSlider.gameObject.SetActive(true);
				// Clamp keeps the bar in 0..1 when a hit overshoots, e.g. 10 health driven to -3
				// shows 0.
				_healthSlider.value = Mathf.Clamp01(_currentHealth / health);
			}
			if (_currentHealth <= 0)
				Die();
			return new DamageHit { hit = true, damageTaken = damageInfo.damage };
		}

		public virtual void Die()
		{
			if (deathSound)
				AudioManager.Instance.PlayOneShot(deathSound, transform.position, 0.25f, 0.1f);
			// Placed objects with an id are deleted through the game manager for the active scene;
			// anything else is destroyed directly.
			if (Placed && id != -1)
				GameManager.Instance.DeleteObjectSubTile(Position, size, (int)ScenePortalManager.ActiveSceneIndex);
			else
				Destroy(gameObject);
		}
	}
}
