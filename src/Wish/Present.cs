/*
 * One-time starting present. Interacting gives items 3301 and 3101 and records a character
 * progress flag, and ending the interaction removes the object. On later loads, Start finds the
 * flag and destroys the present straight away.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Wish {
public class Present : Entity, IInteractable {
	private bool _opened;

	protected void Start() {
		// The flag is stored under a stable hash of its name as bytes, and it counts only if the
		// first byte decodes as true.
		if (GameSave.Instance.CurrentSave.characterData.progress.TryGetValue(Utilities.GetStableHashCode("startPresent"), out byte[] value) && BitConverter.ToBoolean(value, 0)) {
			Debug.Log("Already opened present!");
			Destroy(gameObject);
		}
	}

	public void Interact(int interactType) {
		// Stops a second gift during the same interaction.
		if (_opened) {
			return;
		}

		DialogueController.Instance.SetDefaultBox("");
		DialogueController.Instance.CancelDialogue();
		DialogueController.Instance.PushDialogue(new DialogueNode
		{
			dialogueText = new List<string> { "You receive an " + ItemDatabase.GetItemData(3301).FormattedName + " and a " + ItemDatabase.GetItemData(3101).FormattedName + "!" }
		});
		Player.Instance.Inventory.AddItem(3301, 1);
		Player.Instance.Inventory.AddItem(3101, 1);
		_opened = true;
		// Written directly into the character save, so Start sees it on the next load.
		GameSave.Instance.CurrentSave.characterData.Progress[Utilities.GetStableHashCode("startPresent")] = BitConverter.GetBytes(value: true);
	}

	public void EndInteract(int interactType) {
		// Before opening there is nothing to clean up. After opening, the dialogue is closed
		// before the object is destroyed.
		if (_opened) {
			DialogueController.Instance.CancelDialogue();
			Destroy(gameObject);
		}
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
			result.interactionPoint = transform.position;
			result.interactionText = new List<string> { "Open" };
			return result;
		}
	}
}
}
