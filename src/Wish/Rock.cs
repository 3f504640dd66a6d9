/*
 * Hit lowers _health only when the hit's power reaches _requiredPower, with a critical hit
 * counting 1.5 times its damage. Once health is at or below zero, Break runs a single time,
 * guarded by _broken. Sound and onRockBreak happen on every break. Removing the object, spawning
 * drops and granting mining experience happen only for a local hit that did not come from the
 * network.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Wish
{
	/// <summary>
	/// A breakable rock: pickaxe hits of enough breaking power take health; at zero it breaks and
	/// the local hitter gets its drops and mining experience.
	/// </summary>
	public class Rock : Decoration
	{
		[Header("Rock Settings")]
		[SerializeField] protected float _health = 4;
		[SerializeField] protected float _experience = 1;
		/// <summary>
		/// Hits with lower power still play the particle and hit sound but take no health.
		/// </summary>
		[SerializeField] protected float _requiredPower;
		[SerializeField] protected ItemData _itemData;
		[SerializeField] protected ParticleSystem _breakParticle;
		[SerializeField] protected AudioClip _rockHitSound;
		[SerializeField] protected AudioClip _rockBreakSound;

		/// <summary>
		/// Raised on every break, local or relayed, before the local-only removal and drops.
		/// </summary>
		public Action onRockBreak;
		/// <summary>
		/// Set at the start of Break so any later Hit returns at once, including one triggered from
		/// onRockBreak.
		/// </summary>
		private bool _broken;

		/// <summary>
		/// Works the tile out from the transform, as for pre-placed decorations, and returns it.
		/// </summary>
		public new Vector2Int GetPosition()
		{
			// The base return value is discarded, and the result is built from Position after the
			// call.
			base.GetPosition();
			return new Vector2Int(Position.x, Position.y);
		}

		public void Hit(float damage, float power, bool crit, bool hitFromLocalPlayer = true, bool homeIn = false, float dropMultiplier = 1f, bool fromNetwork = false)
		{
			if (_broken)
				return;
			// Plays on every hit that reaches this point, even one too weak to deal damage.
			if (_breakParticle && ParticleManager.Instance)
				ParticleManager.Instance.InstantiateParticle(_breakParticle, transform.position + new Vector3(0.5f, -0.15f, -1));
			if (power >= _requiredPower)
			{
				if (graphics)
					graphics.DOScale(new Vector3(1.1f, 0.9f, 1), 0.35f).From().SetEase(Ease.OutBounce);
				// Example: damage 2 with a crit takes 3, so health 4 drops to 1.
				_health -= crit ? damage * 1.5f : damage;
			}
			// Checked even when no damage was dealt, so a rock whose health starts at zero or
			// below breaks on any hit.
			if (_health <= 0)
				Break(hitFromLocalPlayer && !fromNetwork, homeIn, dropMultiplier);
			else if (_rockHitSound)
				AudioManager.Instance.PlayOneShot(_rockHitSound, transform.position, 0.25f, 0.1f, 1, 1);
		}

		private void Break(bool local, bool homeIn, float dropMultiplier)
		{
			_broken = true;
			if (_rockBreakSound)
				AudioManager.Instance.PlayOneShot(_rockBreakSound, transform.position, 0.25f, 0.1f, 1, 1);
			onRockBreak?.Invoke();
			if (!local)
				return;
			// A rock with an id that is placed is deleted through its sub-tile; any other rock is
			// only deactivated.
			if (Placed && id != -1)
				GameManager.Instance.DeleteObjectSubTile(Position, size, (int)ScenePortalManager.ActiveSceneIndex);
			else
				gameObject.SetActive(false);
			if (_itemData)
			{
				Vector3 pos = new Vector3(transform.position.x + .5f, transform.position.y + Mathf.Cos(Mathf.PI / 4), transform.position.z);
				// A random 1 to 2 times dropMultiplier, rounded, with a minimum of 1. Example: 1.6
				// times 3 is 4.8, giving 5 drops, and a multiplier of 0 still gives 1.
				int drops = Mathf.Max(1, Mathf.RoundToInt(UnityEngine.Random.Range(1f, 2f) * dropMultiplier));
				for (int i = 0; i < drops; i++)
					Pickup.Spawn(pos.x, pos.y, pos.z, _itemData.id, 1, homeIn, 0.4f, Pickup.BounceAnimation.Normal, 0.3f);
			}
			// Experience is granted once for each local break.
			if (Player.Instance)
				Player.Instance.AddEXP(ProfessionType.Mining, _experience);
		}
	}
}
