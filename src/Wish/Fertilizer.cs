/*
 * Fertilizes the crop chosen by the Selectable base. One held item is spent only when
 * FertilizeFromPlayer succeeds, and a quarter-second use pose is then shown through Hold.
 */
using DG.Tweening;
using UnityEngine;

namespace Wish {
public class Fertilizer : Selectable<Crop>, IAnimationItem {
	public FertilizerType fertilizerType;

	public override void Use1() {
		if (!_currentDecoration) return;
		
		if (_currentDecoration.FertilizeFromPlayer(fertilizerType)) {
			Player.Instance.Inventory.RemoveItemAt(Player.Instance.ItemIndex, 1);
			HoldAnimation();		
		}
	}

	Tween _holdAnimationTween = null;
	public void HoldAnimation() {
		// Killing the pending tween stops an earlier delayed reset from cutting a new pose short
		// when the item is used again within 0.25 seconds.
		_holdAnimationTween?.Kill();
		Hold = SwingAnimation.UseItem;
		_holdAnimationTween = DOVirtual.DelayedCall(0.25f, () => Hold = SwingAnimation.None);
	}

	public SwingAnimation Hold { get; set; }

	protected override void OnDisable() {
		base.OnDisable();
		// Clears the pose here so a disabled item does not keep it if the delayed reset has not
		// run yet.
		Hold = SwingAnimation.None;
	}
}
}
