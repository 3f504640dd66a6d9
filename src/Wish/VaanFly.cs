/*
 * A scene-load hook that, from day 6 on, sends the vaan NPC flying from four units left of the
 * player to endSpot or 150 units above the player, then hides it. Awake keeps it hidden and off
 * ground-following until then, and a saved character progress flag stops the flight from
 * repeating.
 */
using UnityEngine;

namespace Wish {
    public class VaanFly : MonoBehaviour, IInitializeOnSceneLoad {
		public Progress flyProgress;
		public NPCAI vaan;
		public bool useEndSpot;
		public Vector2 endSpot;

		private void Awake() {
			vaan.gameObject.SetActive(false);
			vaan.followGround = false;
		}

		public void Initialize() {
			if (DayCycle.Day >= 6 && !GameSave.Instance.GetProgressBoolCharacter(flyProgress.progressID))
				MakeVaanFly();
		}

		public int Order => 50;

		private void MakeVaanFly() {
			vaan.flying = true;
			vaan.freezeMovementAnimation = true;
			vaan.canInteract = false;
			vaan.gameObject.SetActive(true);
			vaan.SetFullPath(new System.Collections.Generic.List<PathDescription> {
				{ new PathDescription { location = (Vector2) (Player.Instance.transform.position + new Vector3(-4, 0)) } },
				{ new PathDescription { location = (useEndSpot) ? new Vector3(endSpot.x, endSpot.y) : Player.Instance.transform.position + new Vector3(0, 150) } },
			}, () => vaan.gameObject.SetActive(false), 0f);
			// Set as the flight starts, not when the path completes, so leaving the scene
			// mid-flight still counts as done.
			GameSave.Instance.SetProgressBoolCharacter(flyProgress.progressID, true);
		}
	}
}
