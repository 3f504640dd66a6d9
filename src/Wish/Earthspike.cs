/*
 * A spike effect that sets its animator direction, hoes its tile after 0.15 s only when cast
 * locally, and destroys itself after 1.25 s.
 */
using UnityEngine;
using DG.Tweening;
using Doubled.Attributes;

namespace Wish
{
	public class Earthspike : Entity {

		[SerializeField] Animator animator;
		public void Initialize(Vector2Int position, Direction direction, bool fromLocalPlayer=true) {
			animator.SetInteger("Direction", (int)direction);
			if (fromLocalPlayer) {
				DOVirtual.DelayedCall(.15f,() => {
					SingletonBehaviour<TileManager>.Instance.Hoe(position, ScenePortalManager.ActiveSceneIndex, true);
				});
			}
			Destroy(gameObject, 1.25f);
		}
	}
}
