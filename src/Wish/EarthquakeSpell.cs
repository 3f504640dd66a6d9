/*
 * A spell that, after a charge and cast animation, spawns earth spikes in expanding square rings
 * around the player on hoeable or farmable tiles. A local cast checks mana and Attack, spends the
 * mana and sends a spell event. A received event replays the attack and cast with fromLocalPlayer
 * false, which is passed on to the spikes so they do not hoe.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
	using Random = UnityEngine.Random;
	public class EarthquakeSpell : SpellUseItem {

		[SerializeField] private float fireballSpeed = 20;
		/// <summary>
		/// Ring 0 is the player's tile alone, so 4 rings reach 3 tiles out and cover a 7×7 square.
		/// </summary>
		[SerializeField] private int numRings = 4;
		[SerializeField] private Earthspike earthSpike;

		//=============================================//
		//      Release Effects
		//=============================================//

		public override void UseDown1()
		{
			Vector2 direction = Utilities.DirectionFromMouse(Input.mousePosition, player.transform.position+new Vector3(0,Constants.ONE_OVER_SQRT_TWO-player.Graphics.position.z));
			// Mana is checked before Attack is called, and mana is spent and the event sent only
			// when Attack returns true.
			if (Player.Instance.Mana >= manaCost && Attack(direction)) {
				StartCoroutine(Cast());
				Player.Instance.UseMana(manaCost);
				SpellEvent(direction); 
			}
		}

		public override void ReceiveUseEvent(Vector2 mousePosition, byte[] meta)
		{
			Attack(mousePosition, false);
			StartCoroutine(Cast(false));
		}

		private IEnumerator Cast(bool fromLocalPlayer=true) {
			Casting = true; 
			_swingAnimation = SwingAnimation.SpellCharge;
			// All waits scale by 1/AttackSpeed: at speed 1 the spikes start at 0.35 s and casting
			// ends at 0.7 s.
			yield return new WaitForSeconds(0.25f/AttackSpeed());
			_swingAnimation = SwingAnimation.SpellCast;
			yield return new WaitForSeconds(0.1f/AttackSpeed());
			StartCoroutine(SpawnEarthquake(player.Position, fromLocalPlayer));
			yield return new WaitForSeconds(0.35f/AttackSpeed());
			_swingAnimation = SwingAnimation.None;
			Casting = false;
		}

		public IEnumerator SpawnEarthquake(Vector2Int position, bool fromLocalPlayer=true) {
			// Tile y is scaled by √2 to get world units; the same scaling is applied to each spike
			// below.
			Vector2 realPosition = new Vector2(position.x, position.y * Constants.SQRT_TWO);
			for (int ring = 0; ring < numRings; ring++) {
				for (int x = -ring; x <= ring; x++) {
					for (int y = -ring; y <= ring; y++) {
						// Keeps only the border cells of each ring, giving 8×ring cells per ring
						// and 1 for ring 0.
						if (x == -ring || x == ring || y == -ring || y == ring) {
							Vector2Int newPosition = new Vector2Int(position.x + x, position.y + y);
							if (SingletonBehaviour<TileManager>.Instance.IsHoeable(newPosition) || SingletonBehaviour<TileManager>.Instance.IsFarmable(newPosition)) {
								Vector2 realsubPosition = new Vector3(position.x + x, (position.y + y) * Constants.SQRT_TWO);
								Earthspike earthspike = Instantiate(earthSpike, realsubPosition + new Vector2(0.5f,0), Quaternion.identity);
								Vector2 difference = realsubPosition - realPosition;
								Direction direction;
								// Dividing y by √2 compares both offsets in tile units, and the
								// larger axis sets the direction. Ties, including the centre, go
								// vertical, and Mathf.Sign(0) is 1, so the centre spike faces Up.
								if (Mathf.Abs(difference.x) > Mathf.Abs(difference.y/Constants.SQRT_TWO)) {
									direction = Mathf.Sign(difference.x) == 1 ? Direction.Right : Direction.Left; 
								} else {
									direction = Mathf.Sign(difference.y) == 1 ? Direction.Up : Direction.Down;
								}
								earthspike.Initialize(newPosition, direction, fromLocalPlayer);
							}
						}
					}
				}
				// Each ring appears 0.1 s after the previous one.
				yield return new WaitForSeconds(0.1f);
			}
		}
	}
}
