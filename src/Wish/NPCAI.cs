using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Tilemaps;
using TMPro;

namespace Wish
{
	public partial class NPCAI : AI, IInteractable
	{
		public virtual string NPCName { get; set; }
		public virtual string title { get; set; }
		public virtual Sprite Bust { get; set; }
		public virtual Vector2 _bustOffset { get; set; }
		public virtual Sprite _bust { get; set; }
		public virtual Sprite NPCImage { get; set; }
		public virtual bool _talking { get; set; }
		public virtual bool canInteract { get; set; }
		public virtual bool watchingPlayer { get; set; }
		public virtual bool Romanceable { get; set; }
		public virtual bool gaveGiftForDay { get; set; }
		public virtual bool overrideText { get; set; }
		public virtual bool ShopKeeper { get; set; }
		public virtual bool temporary { get; set; }
		public virtual bool InstantiatedNPC { get; set; }
		public virtual bool CanTurnInQuests { get; set; }
		public virtual string QuestToTurnIn { get; set; }
		public virtual string questLocation { get; set; }
		public virtual TextAsset _currentCycle { get; set; }
		public virtual DialogueTree dialogueTree { get; set; }
		public virtual NPCPath NPCPath { get; set; }
		public Action onEndTalking;
		public virtual void Interact(int interactType) { throw new System.NotImplementedException(); }
		public virtual void EndInteract(int interactType) { throw new System.NotImplementedException(); }
		public virtual void Target() { throw new System.NotImplementedException(); }
		public virtual void UnTarget() { throw new System.NotImplementedException(); }
		public virtual InteractionInfo InteractionPoint { get; set; }
		public virtual void DatePlayer() { throw new System.NotImplementedException(); }
		public virtual void OpenUI() { throw new System.NotImplementedException(); }
		public virtual void OverrideDialogue(DialogueNode dialogue) { throw new System.NotImplementedException(); }
		public virtual void CancelDialogueOverride() { throw new System.NotImplementedException(); }
		public virtual void GetDialogueTree() { throw new System.NotImplementedException(); }
		public virtual void HandleTextFunction(string function) { throw new System.NotImplementedException(); }
		public virtual void GenerateCycle(bool fromNewDay) { throw new System.NotImplementedException(); }
		public virtual void GenerateCycleOnly(bool fromNewDay) { throw new System.NotImplementedException(); }
		public virtual bool GenerateQuestAndCycle(bool a, bool fromNewDay) { throw new System.NotImplementedException(); }
		public virtual void GeneratePath() { throw new System.NotImplementedException(); }
		public virtual void SetOneLinersOnly() { throw new System.NotImplementedException(); }
		public virtual void SetQuestList(List<QuestAsset> quests, Action onComplete) { throw new System.NotImplementedException(); }
		public virtual void QuestReadyToTurnIn(string questName) { throw new System.NotImplementedException(); }
		public virtual void QuestNotReadyToTurnIn() { throw new System.NotImplementedException(); }
		public virtual void Gift(Item item) { throw new System.NotImplementedException(); }
		public virtual string GiftResponse(ItemData giftItemData, out bool accepted) { throw new System.NotImplementedException(); }
		public virtual void AddRelationship(float amount) { throw new System.NotImplementedException(); }
		public virtual void AddRelationship(float amount, float romance) { throw new System.NotImplementedException(); }
		public virtual void MarryPlayer() { throw new System.NotImplementedException(); }
		public virtual void PlatonicPlayer() { throw new System.NotImplementedException(); }
	}
}
