/*
 * Lock beside a mine gate that lets the player open the current tier's gate with a tier-specific
 * key for good, or with item 1250 for the day. Initialize picks the required key from the mine
 * tier. Interact builds a dialogue whose responses call the unlock methods, and each unlock ends
 * the interaction. A world-progress callback also opens the gate whenever this tier's unlock flag
 * is set true elsewhere. Unlocks are stored as world progress bools named "minesUnlock" or
 * "minesUnlockTemp" plus the tier number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Wish {
public class MineLock : Entity, IInteractable, IInitializeOnSceneLoad {
	[SerializeField]
	private ItemData requiredKey;

	[SerializeField]
	private MineGate mineGate;

	private bool interacting;

	private void OnEnable() {
		// Subscribes while enabled. OnDisable can remove it with a new delegate because delegates
		// compare equal by target and method.
		GameSave.onSetProgressBoolWorld = (UnityAction<string, bool>)Delegate.Combine(GameSave.onSetProgressBoolWorld, new UnityAction<string, bool>(OnSetProgressBoolWorld));
	}

	private void OnDisable() {
		GameSave.onSetProgressBoolWorld = (UnityAction<string, bool>)Delegate.Remove(GameSave.onSetProgressBoolWorld, new UnityAction<string, bool>(OnSetProgressBoolWorld));
	}

	/// <summary>
	/// Reacts only to this tier's two flags and only when they are set true. A false value never
	/// closes the gate here.
	/// </summary>
	private void OnSetProgressBoolWorld(string progress, bool value) {
		// Outside a generated mine there is no tier to match, so the callback does nothing.
		if (!MineGenerator2.Instance) {
			return;
		}

		if (progress.Equals("minesUnlockTemp" + MineGenerator2.Instance.tier)) {
			if (value) {
				mineGate.Open();
			}
		}

		if (progress.Equals("minesUnlock" + MineGenerator2.Instance.tier) && value) {
			mineGate.Open();
		}
	}

	public void Interact(int interactType) {
		// Blocks re-entry until EndInteract clears the flag. Each unlock path calls EndInteract,
		// so both paths reset it.
		if (interacting) {
			return;
		}

		interacting = true;
		DialogueController.Instance.CancelDialogue(false, null, true);
		DialogueController.Instance.SetDefaultBox("");
		// Either flag counts as unlocked, so no key options are offered while a temporary unlock
		// is active.
		if (GameSave.Instance.GetProgressBoolWorld("minesUnlock" + MineGenerator2.Instance.tier) || GameSave.Instance.GetProgressBoolWorld("minesUnlockTemp" + MineGenerator2.Instance.tier)) {
			DialogueController.Instance.PushDialogue(new DialogueNode
			{
				dialogueText = new List<string> { "It looks like this lock already has a key in it." }
			});
		} else {
			Dictionary<int, Response> options = new Dictionary<int, Response>();
			if (Player.Instance.Inventory.HasEnough(requiredKey.id, 1)) {
				// Tier 1 is always allowed. Tier n needs a permanent unlock of tier n-1, so tier 5
				// checks "minesUnlock4". A locked option stays listed but disabled, with a note
				// added to its text.
				bool enabled = MineGenerator2.Instance.tier == 1 || GameSave.Instance.GetProgressBoolWorld("minesUnlock" + (MineGenerator2.Instance.tier - 1));
				string response = "Use " + requiredKey.FormattedName + ".";
				if (!enabled) {
					response += " (requires previous mines to be unlocked)";
				}

				options.Add(1, new Response
				{
					responseText = () => response,
					action = UnlockWithActualKey,
					enabled = enabled
				});
			}

			// The name is read even when the player has none, because the prompt text below names
			// both keys.
			string rustyKeyName = ItemDatabase.GetItemData(1250).FormattedName;
			if (Player.Instance.Inventory.HasEnough(1250, 1)) {
				options.Add(2, new Response
				{
					responseText = () => "Use " + rustyKeyName + ".",
					action = UnlockWithRustyKey
				});
			}

			// Close has no action, so picking it just ends the dialogue. Because it is always
			// added, options is never empty and the null branch below is never taken.
			options.Add(3, new Response
			{
				responseText = () => "Close"
			});
			DialogueController.Instance.PushDialogue(new DialogueNode
			{
				dialogueText = new List<string> { "Insert a " + rustyKeyName + " to unlock for this day only. Insert a " + requiredKey.FormattedName + " to unlock permanently." },
				responses = ((options.Count > 0) ? options : null)
			});
		}
	}

	public void EndInteract(int interactType) {
		DialogueController.Instance.CancelDialogue();
		interacting = false;
	}

	public void Target() {
	}

	public void UnTarget() {
	}

	public Transform Transform => transform;

	public InteractionInfo InteractionPoint
	{
		get
		{
			InteractionInfo result = default(InteractionInfo);
			result.transform = transform;
			result.interactionPoint = transform.position + new Vector3(4f, -0.005f, -0.005f) + new Vector3(0f, 1.0606602f, -1.0606602f);
			result.interactionText = new List<string> { "Unlock" };
			return result;
		}
	}

	/// <summary>
	/// Takes the item and grants 15 Mining EXP only if the temporary flag is not yet set, so a
	/// second use the same day costs nothing.
	/// </summary>
	private void UnlockWithRustyKey() {
		if (!GameSave.Instance.GetProgressBoolWorld("minesUnlockTemp" + MineGenerator2.Instance.tier)) {
			mineGate.Open();
			Player.Instance.AddEXP(ProfessionType.Mining, 15f);
			Player.Instance.Inventory.RemoveItem(1250, 1);
			GameSave.Instance.SetProgressBoolWorld("minesUnlockTemp" + MineGenerator2.Instance.tier);
		}

		EndInteract(0);
	}

	/// <summary>
	/// Permanent unlock: 25 Mining EXP, and the tier's required key is consumed. The flag check
	/// stops a second consumption.
	/// </summary>
	private void UnlockWithActualKey() {
		if (!GameSave.Instance.GetProgressBoolWorld("minesUnlock" + MineGenerator2.Instance.tier)) {
			mineGate.Open();
			Player.Instance.AddEXP(ProfessionType.Mining, 25f);
			Player.Instance.Inventory.RemoveItem(requiredKey.id, 1);
			GameSave.Instance.SetProgressBoolWorld("minesUnlock" + MineGenerator2.Instance.tier);
		}

		EndInteract(0);
	}

	/// <summary>
	/// Picks the key by bands of ten tiers: 1–10 gives item 1251, 11–20 gives 1252, and so on up to
	/// 41–50, which gives 1255. For example, tier 23 falls in the third band and gets 1253. Tiers
	/// outside 1–50, or a missing generator, keep the serialized key.
	/// </summary>
	public void Initialize() {
		if (!MineGenerator2.Instance) {
			return;
		}

		switch (MineGenerator2.Instance.tier) {
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
				requiredKey = ItemDatabase.GetItemData(1251);
				break;
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 20:
				requiredKey = ItemDatabase.GetItemData(1252);
				break;
			case 21:
			case 22:
			case 23:
			case 24:
			case 25:
			case 26:
			case 27:
			case 28:
			case 29:
			case 30:
				requiredKey = ItemDatabase.GetItemData(1253);
				break;
			case 31:
			case 32:
			case 33:
			case 34:
			case 35:
			case 36:
			case 37:
			case 38:
			case 39:
			case 40:
				requiredKey = ItemDatabase.GetItemData(1254);
				break;
			case 41:
			case 42:
			case 43:
			case 44:
			case 45:
			case 46:
			case 47:
			case 48:
			case 49:
			case 50:
				requiredKey = ItemDatabase.GetItemData(1255);
				break;
		}
	}

	public int Order => 10000;
}
}
