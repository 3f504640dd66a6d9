/*
 * A decoration holding a second inventory that one player at a time may open. The shared
 * ChestData, serialized with ZeroFormatter into meta, carries the items and an inUse claim.
 * Interact claims the chest, loads the player's saved items into the chest view and broadcasts the
 * claim. EndInteract saves both inventories and broadcasts the release. ReceiveNewMeta applies
 * other players' updates and closes the local view when another player's claim arrives.
 */
using System.Collections.Generic;
using ZeroFormatter;
using UnityEngine;

namespace Wish
{
    using Random = UnityEngine.Random;
	public class Chest : Decoration, IInteractable {
		[SerializeField] protected GameObject ui;
		[SerializeField] protected Inventory playerInventory, sellingInventory;
		protected bool interacting;
		protected ChestData data;
		/// <summary>
		/// A chest can be broken only while its own inventory is empty.
		/// </summary>
		public override bool Breakable { get {  return sellingInventory.Empty(); } }
		protected override void Awake()
		{
			base.Awake();
			ui.SetActive(false);
		}
		protected virtual void Update()
		{
		}
		public virtual void Interact(int interactType)
		{
			// Opens only when this player is not already in it and no one holds the claim. Once
			// data.inUse is set, any further call, including one from the player already inside,
			// plays the error sound and shows the notice.
			if (!interacting && !data.inUse) {
				interacting = true;
				data.inUse = true;
				SingletonBehaviour<GameSave>.Instance.SavePlayerInventory();
				playerInventory.LoadInventory(SingletonBehaviour<GameSave>.Instance.CurrentSave.characterData.Items);
				SetupIconEvent();
				UIHandler.Instance.OpenUI(ui, ui.transform.parent);
				ItemIcon.PrimaryInventory = playerInventory;
				ItemIcon.ExternalInventory = sellingInventory;
				// SaveMeta keeps inUse true, so the broadcast meta carries the claim to other
				// players.
				SaveMeta();
				SendNewMeta(meta);
			} else if (data.inUse) {
				AudioManager.Instance.PlayAudio(SingletonBehaviour<Prefabs>.Instance.errorSound);
				SingletonBehaviour<NotificationStack>.Instance.SendNotification("Someone is already using this.");
			}
		}
		public void SetupIconEvent()
		{
			foreach (ItemIcon icon in ui.GetComponentsInChildren<ItemIcon>()) {
				icon.Locked = false; icon.Contract();
			}
		}
		public override void SaveMeta()
		{
			base.SaveMeta();
			// Keys are slot numbers cast to short, and a repeated slot number keeps its last
			// entry.
			Dictionary<short,InventoryItemData> items = new Dictionary<short, InventoryItemData>();
			foreach (SlotItemData slotData in sellingInventory.Items) {
				items[(short)slotData.slotNumber] = new InventoryItemData(){Item = slotData.item, Amount = slotData.amount};
			}
			// The claim flag survives the rebuild below, while x and y are always written as 0.
			bool inUse = data.inUse;
			data = new ChestData()
			{
				x = 0,
				y = 0,
				items = items,
				inUse = inUse
			};
			meta = ZeroFormatterSerializer.Serialize(data);
		}
		public override void SetMeta(DecorationPositionData decorationData)
		{
			base.SetMeta(decorationData);
			DeserializeMeta(decorationData.meta, out data);
			// Loaded meta always clears the claim, so a chest saved while in use opens again
			// afterwards.
			data.inUse = false;
			sellingInventory.LoadInventory(data.items);
		}
		public override void SendNewMeta(byte[] newMeta) { GameManager.onDecorationMetaUpdated?.Invoke(Position, sceneID, newMeta); }
		public override void ReceiveNewMeta(byte[] newMeta)
		{
			DeserializeMeta(newMeta, out data);
			// The incoming item list replaces the chest inventory before the claim is checked.
			sellingInventory.LoadInventory(data.items);
			// This runs when another player's claim arrives while this player also holds the
			// chest; the local session is closed without saving or broadcasting, and the other
			// player's claim is kept.
			if (interacting && data.inUse) { CancelInteract(); data.inUse = true; }
		}
		/// <summary>
		/// Does nothing unless this player has the chest open; otherwise it closes the UI and saves
		/// through SaveInventory.
		/// </summary>
		public virtual void EndInteract(int interactType)
		{
			if (interacting) {
				interacting = false;
				UIHandler.Instance.CloseExternalUI(ui);
				SaveInventory();
			}
		}
		/// <summary>
		/// Writes the player's items back to the save and reloads them, clears the static icon
		/// inventories, and releases the claim. The released state is then serialized and broadcast
		/// to other players.
		/// </summary>
		public void SaveInventory()
		{
			SingletonBehaviour<GameSave>.Instance.SavePlayerInventory(playerInventory.Items);
			SingletonBehaviour<GameSave>.Instance.LoadPlayerInventory();
			ItemIcon.PrimaryInventory = null;
			ItemIcon.ExternalInventory = null;
			data.inUse = false;
			SaveMeta();
			SendNewMeta(meta);
		}
		/// <summary>
		/// Closes the view and clears the claim locally without saving items or broadcasting.
		/// </summary>
		public void CancelInteract()
		{
			if (interacting) {
				interacting = false;
				UIHandler.Instance.CloseExternalUI(ui);
				ItemIcon.PrimaryInventory = null;
				ItemIcon.ExternalInventory = null;
				data.inUse = false;
			}
		}
		public void Target() { }
		public void UnTarget() { }
		public virtual InteractionInfo InteractionPoint { get {
				// The prompt point sits a sixth of the width to the right and slightly in front,
				// then is raised and moved back by 1/√2 on each axis.
				Vector3 p = transform.position + new Vector3(size.x/6f,-0.005f,-0.005f);
				return new InteractionInfo(){transform = this.transform, interactionPoint = p + new Vector3(0,Constants.ONE_OVER_SQRT_TWO,-Constants.ONE_OVER_SQRT_TWO), interactionText = new List<string>(){"Open"}}; 
			} }
	}
}
