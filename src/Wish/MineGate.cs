/*
 * Shows or hides a mine gate by the current mine tier's unlock flags. When either the permanent or
 * the temporary flag is set, its graphics and collider are turned off; otherwise both are turned
 * on.
 */
using UnityEngine;

namespace Wish {
public class MineGate : Entity, IInitializeOnSceneLoad {
	private Collider2D collider;

	protected override void Awake() {
		base.Awake();
		// Cached here for Open and Close, so Awake must run before either is called.
		collider = GetComponent<Collider2D>();
	}

	public void Initialize() {
		if (GameSave.Instance.GetProgressBoolWorld("minesUnlock" + MineGenerator2.Instance.tier) || GameSave.Instance.GetProgressBoolWorld("minesUnlockTemp" + MineGenerator2.Instance.tier)) {
			Open();
		} else {
			Close();
		}
	}

	public int Order => 2000;

	public void Open() {
		graphics.gameObject.SetActive(value: false);
		collider.enabled = false;
	}

	public void Close() {
		graphics.gameObject.SetActive(value: true);
		collider.enabled = true;
	}
}
}
