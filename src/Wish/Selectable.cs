/*
 * Base for held items that target a decoration of type T near the cursor. Each LateUpdate
 * positions the item by facing, clamps the mouse tile to within 2 tiles of the player and looks up
 * a T there. It then moves a highlight over that decoration or hides the highlight, and subclasses
 * act on _currentDecoration when used.
 */
using UnityEngine;

namespace Wish {
public class Selectable<T> : UseItem where T : Decoration {
	protected T _currentDecoration = null;
	protected GameObject _selection;
	protected Vector2Int pos;

	protected virtual void Awake() {
		// Requires a child named Selection. It is moved into the player's scene and positioned in
		// world space by SetSelectionOnDecoration.
		_selection = transform.Find("Selection").gameObject;
		_selection.transform.SetToPlayerScene();
		_selection.transform.localScale = new Vector3(1, Constants.SQRT_TWO, 1);
		_selection.transform.rotation = Quaternion.identity;
	}

	protected virtual void LateUpdate() {
		if (GameManager.SceneTransitioning) return;

		switch (player.facingDirection) {
			case Direction.North:
				transform.localPosition = new Vector3(0, 0.025f, 0.3333f);
				break;
			case Direction.South:
				transform.localPosition = new Vector3(0, 0.025f, -0.3333f);
				break;
			default:
				transform.localPosition = new Vector3(0, 0.025f, 0);
				break;
		}

		pos = Utilities.MousePositionInt();
		// Clamping keeps the target inside a 5 by 5 tile square around the player. For example,
		// mouse x 10 with player x 5 gives 7.
		pos.x = Mathf.Clamp(pos.x, player.Position.x - 2, player.Position.x + 2);
		pos.y = Mathf.Clamp(pos.y, player.Position.y - 2, player.Position.y + 2);
		_currentDecoration = GameManager.Instance.TryGetObject(new Vector3Int(pos.x, pos.y, 0), out T d) ? d : null;		

		if (_currentDecoration)
			SetSelectionOnDecoration(_currentDecoration);
		else
			_selection.SetActive(false);
	}

	protected virtual void OnDisable() {
		// The highlight is left in place while the game quits or a scene is changing.
		if (!GameManager.ApplicationQuitting && !GameManager.SceneTransitioning) Destroy(_selection);
	}

	protected void SetSelectionOnDecoration(Decoration decoration) {
		if (!decoration || !_selection) return;

		_selection.SetActive(true);
		// Centres the highlight on the footprint, which is in sub-tiles at 6 per tile, with y
		// scaled by SQRT_TWO. A 12 by 6 decoration, for example, adds 1 on x and 0.5 times
		// SQRT_TWO on y.
		_selection.gameObject.transform.position = new Vector3(decoration.transform.position.x + 0.5f * decoration.size.x / 6f, decoration.transform.position.y + 0.5f * decoration.size.y / 6f * Constants.SQRT_TWO, decoration.transform.position.z);
		_selection.gameObject.transform.position += new Vector3(0, -0.25f, -0.25f);
		// Size is the footprint in tiles plus a quarter-tile margin, so 12 by 6 gives 2.25 by
		// 1.25.
		_selection.GetComponent<SpriteRenderer>().size = decoration.size.ToVector2() / 6f + Vector2.one * 1 / 4f;
	}
}
}
