/*
 * Highlights the tile under the tool when it can be hoed, while the owning player is not changing
 * scenes. Using the tool hoes that tile, after farming it first if it is farmable. Sub-tile
 * positions become tiles by dividing by six and flooring, so sub-tile (13,-1) maps to tile (2,-1).
 * Listeners on onHoe fire after each successful hoe.
 */
using System;
using UnityEngine;

namespace Wish
{
	/// <summary>
	/// Turns the tile under the cursor into a hoed plot: farmable ground is prepared first.
	/// </summary>
	[DefaultExecutionOrder(8000)]
	public class Hoe : Tool
	{
		public static Action onHoe;

		private static Vector2Int TileOf(Vector2Int subTile)
		{
			return new Vector2Int((int)Math.Floor(subTile.x / 6f), (int)Math.Floor(subTile.y / 6f));
		}

		private static bool CanHoe(Vector2Int tile)
		{
			return TileManager.Instance && (TileManager.Instance.IsFarmable(tile) || TileManager.Instance.IsHoeable(tile));
		}

		protected override void LateUpdate()
		{
			if (player.IsOwner && !GameManager.SceneTransitioning)
			{
				base.LateUpdate();
				Vector2Int tile = TileOf(pos);
				if (_selection)
				{
					if (CanHoe(tile))
						SetSelectionOnTile(tile);
					else
						_selection.SetActive(false);
				}
			}

			// Animator parameters are set outside the owner check, so they update on every
			// instance.
			_animator.SetInteger("Direction", (int)player.facingDirection);
			_animator.SetBool("Swinging", Attacking);
			_animator.SetFloat("AttackSpeed", AttackSpeed());
		}

		protected override void Action(Vector2Int position)
		{
			base.Action(position);
			Vector2Int tile = TileOf(position);
			if (!CanHoe(tile))
				return;
			if (TileManager.Instance.IsFarmable(tile))
				TileManager.Instance.Farm(tile);
			TileManager.Instance.Hoe(tile, ScenePortalManager.ActiveSceneIndex);
			onHoe?.Invoke();
		}
	}
}
