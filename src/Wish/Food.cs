/*
 * Held food that plays an eating animation on use. After 0.75 seconds it applies the food's health
 * and mana, counts the meal per food id, may grant a capped mana bonus and consumes one item.
 * While eating, it locks action bar switching and slows the player's movement and jump through
 * FloatRef multipliers tweened down to zero. OnDisable undoes these if eating is cut short. Start
 * and Update keep the sprite beside the player according to facing, and pin it in front while
 * eating.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Wish {
public class Food : UseItem {
	private FoodData _foodItem;
	/// <summary>
	/// The FloatRef objects are added to the player's multiplier lists by reference, so tweening
	/// their value changes speed and jump while they are listed. Jump starts at 0.3, but the tween
	/// sets it to 1 as eating begins.
	/// </summary>
	private FloatRef moveSpeedFloatRef = new FloatRef { value = 0 };
	private FloatRef jumpFloatRef = new FloatRef { value = 0.3f };
	private bool _eating = false;
	public override bool HasConsumeInActionBar { get => true; }

	[SerializeField] private Transform _itemGraphics = null;
	[SerializeField] private SpriteRenderer _itemSpriteRenderer = null;

	public bool Eating => _eating;

	public override void SetItemData(ItemData itemData) {
		base.SetItemData(itemData);

		_foodItem = (FoodData)itemData;
		_itemSpriteRenderer.sprite = _foodItem.icon;
	}

	public override void UseDown1() {
		// The leftovers check uses the player's current item and refuses with an error sound and a
		// notification.
		FoodItem canCook = Player.Instance.CurrentItem as FoodItem;
		if (canCook != null && canCook.Leftovers) {
			AudioManager.Instance.PlayAudio(Prefabs.Instance.errorSound, 0.25f);
			NotificationStack.Instance.SendNotification("You can't eat leftovers!");
			return;
		}
		
		// The _eating flag stops a second press from starting another routine mid-animation.
		if (!_eating) StartCoroutine(EatFoodRoutine());
	}
	/// <summary>
	/// Places the item by facing before the first Update runs.
	/// </summary>
	protected virtual void Start() {
		if (!player) return;
		switch (player.facingDirection) {
			case Direction.North:
				transform.localPosition = new Vector3(0, 0, 0.01f);
				break;
			case Direction.South:
				transform.localPosition = new Vector3(0, 0, -0.01f);
				break;
			case Direction.East:
				transform.localPosition = new Vector3(0.5f, 0, 0);
				break;
			case Direction.West:
				transform.localPosition = new Vector3(-0.5f, 0, 0);;
				break;
		}
	}

	protected virtual void Update() {
		if (!player) return;

		if (_eating) {
			// While eating, the item stays just below and in front of the player whatever the
			// facing.
			transform.localPosition = new Vector3(0, -0.1f, -0.01f);
			return;
		}
		
		switch (player.facingDirection) {
			case Direction.North:
				transform.localPosition = new Vector3(0, 0, 0.01f);
				break;
			case Direction.South:
				transform.localPosition = new Vector3(0, 0, -0.01f);
				break;
			case Direction.East:
				transform.localPosition = new Vector3(0.5416667f, 0, 0);
				break;
			case Direction.West:
				transform.localPosition = new Vector3(-0.5416667f, 0, 0);;
				break;
		}
	} 

	protected void OnDisable() {
		// Remove returns true only while the multiplier is still listed, that is, mid-meal. Only
		// then is the action bar unlocked, so an interrupted meal does not leave switching locked.
		if (Player.Instance.moveSpeedMultipliers.Remove(moveSpeedFloatRef)) PlayerInput.AllowChangeActionBarItem = true;
		Player.Instance.jumpMultipliers.Remove(jumpFloatRef);
		_eating = false;
	}

	IEnumerator EatFoodRoutine(bool fromLocal = true) {
		if (fromLocal) {
			PlayerInput.AllowChangeActionBarItem = false;
				
			Player.Instance.moveSpeedMultipliers.Add(moveSpeedFloatRef);
			Player.Instance.jumpMultipliers.Add(jumpFloatRef);
			// Speed falls from full to zero over 0.45 s and jump over 0.7 s, bringing the player
			// to a stop during the bite.
			DOVirtual.Float(1f, 0f, 0.45f, value => moveSpeedFloatRef.value = value);
			DOVirtual.Float(1f, 0f, 0.7f, value => jumpFloatRef.value = value);
		}
		
		_eating = true;
		// Saves the graphics depth for the last tween. The Z tweens lift the sprite to -2.15 in
		// 0.3 s and then lower it back over 0.45 s after a 0.3 s delay, ending at the 0.75 s wait,
		// while Y animates from 0.75 to its current value.
		float height = _itemGraphics.transform.localPosition.z;
		_itemGraphics.transform.localPosition = new Vector3(_itemGraphics.transform.localPosition.x, _itemGraphics.transform.localPosition.y, -1f);
		_itemGraphics.DOLocalMoveY(0.75f, 0.75f).From();
		_itemGraphics.DOLocalMoveZ(-2.15f, 0.3f).SetEase(Ease.OutQuad);
		_itemGraphics.DOLocalMoveZ(height, 0.45000002f).SetEase(Ease.InQuad).SetDelay(0.3f);
		
		// Deactivating the object stops the coroutine here, so no effects are applied and nothing
		// is consumed.
		yield return new WaitForSeconds(0.75f);
		
		if (fromLocal) {
			player.Heal(_foodItem.health);
			player.AddMana(_foodItem.mana);
			
			Dictionary<int, int> dict = GameSave.Instance.CurrentSave.characterData.foodStats;
			// Counts meals per food id, starting at 1 for the first one eaten.
			if (!dict.ContainsKey(_foodItem.id)) {
				dict[_foodItem.id] = 1;
			} else {
				dict[_foodItem.id] += 1;
			}

			// With the Foraging6c node unlocked, each of the five listed foods adds one permanent
			// mana bonus until the SoulFood counter reaches 40.
			if (GameSave.Instance.CurrentSave.characterData.Professions[ProfessionType.Exploration].GetNode("Foraging6c", true)) {
				if (_foodItem.id == 16500 || _foodItem.id == 3001 || _foodItem.id == 3047 || _foodItem.id == 3046 || _foodItem.id == 3049)
					if (GameSave.Instance.GetProgressIntCharacter("SoulFood") < 40) {
						GameSave.Instance.CurrentSave.characterData.AddStatBonus(StatType.Mana, 1f);
						GameSave.Instance.SetProgressIntCharacter("SoulFood", GameSave.Instance.GetProgressIntCharacter("SoulFood") + 1);
					}
			}

			_foodItem.GetStatAdditionByNumEaten();
			
			// Lifts the eating restrictions and consumes one item from the held slot.
			PlayerInput.AllowChangeActionBarItem = true;
			Player.Instance.Inventory.RemoveItemAt(player.ItemIndex, 1);
			Player.Instance.moveSpeedMultipliers.Remove(moveSpeedFloatRef);
			Player.Instance.jumpMultipliers.Remove(jumpFloatRef);
		}
		
		_eating = false;
	}
}
}
