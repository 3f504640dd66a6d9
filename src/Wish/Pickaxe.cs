/*
 * For the owning player, the pickaxe chooses the decoration it will act on every frame. It runs
 * late, at execution order 8000. Action then hits that target: rocks take randomized, possibly
 * critical damage and raise onPickaxeHit, while other targetable decorations are removed from the
 * sub-tile grid. Animator parameters are refreshed every frame, even when this player is not the
 * owner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Wish
{
	/// <summary>
	/// Breaks rocks and picks up placed decorations that allow it, like the axe does for trees.
	/// </summary>
	[DefaultExecutionOrder(8000)]
	public class Pickaxe : Tool
	{
		[Header("Pickaxe Settings")]
		[SerializeField] private float _power = 1f;
		[SerializeField] private int _breakingPower = 0;
		[SerializeField] protected List<GameObject> _hitParticles;

		protected Decoration _currentTarget;

		public static Action<Vector2Int, float, float, bool> onPickaxeHit;

		private static bool Targetable(Decoration decoration)
		{
			// Rocks are always targetable. Other decorations must be placed, allow the pickaxe and
			// have an id other than -1.
			return decoration is Rock || (decoration.Placed && decoration.Pickaxeable && decoration.id != -1);
		}

		/// <summary>
		/// Gathers targets in a 13x13 sub-tile window around the cursor, within reach of the
		/// player; the one whose centre is closest to the cursor is selected.
		/// </summary>
		protected override void LateUpdate()
		{
			if (player.IsOwner && !GameManager.SceneTransitioning)
			{
				base.LateUpdate();
				_currentTarget = null;
				var found = new List<Decoration>();
				for (var i = -6; i <= 6; i++)
				for (var j = -6; j <= 6; j++)
				{
					var probe = mousePosFloat + new Vector2(i, j);
					// Probes are clamped to 1.5 tiles either side of the player, at 6 sub-tiles
					// per tile: at player x = 10 the range is 51 to 69.
					probe.x = Mathf.Clamp(probe.x, (player.ExactPosition.x - 1.5f) * 6, (player.ExactPosition.x + 1.5f) * 6);
					probe.y = Mathf.Clamp(probe.y, (player.ExactPosition.y - 1.5f) * 6, (player.ExactPosition.y + 1.5f) * 6);
					// A large decoration spans many sub-tiles, so the Contains check keeps it from
					// being added more than once.
					if (GameManager.Instance.TryGetObjectSubTile<Decoration>(new Vector3Int((int)probe.x, (int)probe.y, 0), out var decoration)
						&& decoration && Targetable(decoration) && !found.Contains(decoration))
						found.Add(decoration);
				}

				if (found.Count > 0)
				{
					// Distance is measured to the footprint centre, Position plus half of size.
					_currentTarget = found.OrderBy(d => Vector2.Distance(mousePosFloat, d.Position.ToVector2() + d.size.ToVector2() / 2)).First();
					SetSelectionOnDecoration(_currentTarget);
				}
				else if (_selection)
				{
					_selection.SetActive(false);
				}
			}

			_animator.SetInteger("Direction", (int)player.facingDirection);
			_animator.SetBool("Swinging", Attacking);
			_animator.SetFloat("AttackSpeed", AttackSpeed());
		}

		protected override void Action(Vector2Int position)
		{
			base.Action(position);
			var crit = Utilities.Chance(player.GetStat(StatType.MiningCrit));
			// A crit doubles the power, then a factor of 0.75 to 1.25 is applied: power 1 with a
			// crit gives 1.5 to 2.5.
			var power = (crit ? _power * 2 : _power) * UnityEngine.Random.Range(0.75f, 1.25f);
			if (_currentTarget is Rock rock)
			{
				rock.Hit(power, _breakingPower, crit);
				onPickaxeHit?.Invoke(new Vector2Int(rock.Position.x, rock.Position.y), power, _breakingPower, crit);
				if (_hitParticles != null && _hitParticles.Count > 0 && ParticleManager.Instance)
					ParticleManager.Instance.InstantiateAnimation(_hitParticles[UnityEngine.Random.Range(0, _hitParticles.Count)], rock.HitPosition);
			}
			else if (_currentTarget && Targetable(_currentTarget))
			{
				// Targetable is checked again at action time, and the object's whole footprint is
				// removed in the active scene.
				GameManager.Instance.DeleteObjectSubTile(_currentTarget.Position, _currentTarget.size, (int)ScenePortalManager.ActiveSceneIndex, true);
			}
		}
	}
}
