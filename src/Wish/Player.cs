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
	public partial class Player : MonoBehaviour, IStatUser
	{
		public static Player Instance { get; set; }
		public static UnityAction OnPlayerInitializedAsOwner;
		public static Action OnObtainedWeapon;
		public static UnityAction OnEnterCombat;
		public static UnityAction OnExitCombat;
		public static Action<Vector2, byte[]> useEvent;
		public static Action<Vector2, byte[]> spell1Event;
		public static Action<Vector2, byte[]> spell2Event;
		public static Action onAirSkip;
		public static Action onCompleteSleep;
		public Action OnUnpausePlayer;
		public Action OnLand;
		public Action<int> onChangeMount;
		public Action<PetItem> onSetPet;
		public Action<ushort> onSetUseItem;
		public Action<ushort> onSetSpell1;
		public Action<ushort> onSetSpell2;
		public virtual uint ID { get; set; }
		public virtual bool IsOwner { get; set; }
		public virtual void InitializeAsOwner(bool isServer) { throw new System.NotImplementedException(); }
		public virtual void InitializeAsClient() { throw new System.NotImplementedException(); }
		public virtual void InitializeAsMainMenuPlayer(CharacterData currentCharacter) { throw new System.NotImplementedException(); }
		public virtual Inventory Inventory { get; set; }
		public virtual PlayerInventory PlayerInventory { get; set; }
		public virtual QuestList QuestList { get; set; }
		public virtual PlayerAnimationLayers AnimationLayers { get; set; }
		public virtual CameraController CameraController { get; set; }
		public virtual Camera Camera { get; set; }
		public virtual PlayerInteractions Interactions { get; set; }
		public virtual Stats Stats { get; set; }
		public virtual Transform Graphics { get; set; }
		public virtual Pet PlayerPet { get; set; }
		public virtual Cart MineCart { get; set; }
		public virtual UseItem UseItem { get; set; }
		public virtual UseItem Spell1 { get; set; }
		public virtual UseItem Spell2 { get; set; }
		public virtual Direction facingDirection { get; set; }
		public virtual Direction northSouthFacingDirection { get; set; }
		public virtual bool overrideFacingDirection { get; set; }
		public virtual Vector2 input { get; set; }
		public virtual Vector2 Velocity { get; set; }
		public virtual Vector2Int Position { get; set; }
		public virtual Vector2 ExactPosition { get; set; }
		public virtual Vector3 GraphicsPosition { get; set; }
		public virtual Vector2 ExactGraphicsPosition { get; set; }
		public virtual bool Grounded { get; set; }
		public virtual float MoveSpeed { get; set; }
		public virtual List<FloatRef> moveSpeedMultipliers { get; set; }
		public virtual List<FloatRef> jumpMultipliers { get; set; }
		public virtual bool InJumpZone { get; set; }
		public virtual bool FreezeWalkAnimations { get; set; }
		public virtual bool FreezeJumpAnimation { get; set; }
		public virtual bool rotateChestDirection { get; set; }
		public virtual void SetPosition(Vector3 position) { throw new System.NotImplementedException(); }
		public virtual void SetJumpZone(float z) { throw new System.NotImplementedException(); }
		public virtual void SetJumpZoneSpot(Transform transform) { throw new System.NotImplementedException(); }
		public virtual void Jump(float jumpMultiplier) { throw new System.NotImplementedException(); }
		public virtual void AirSkip() { throw new System.NotImplementedException(); }
		public virtual void SetFullPath(List<PathDescription> path, float pathMoveSpeed, UnityAction onComplete = null) { throw new System.NotImplementedException(); }
		public virtual void StopPath() { throw new System.NotImplementedException(); }
		public virtual bool OverrideCameraZoomLevel { get; set; }
		public virtual float CameraZoomLevel { get; set; }
		public virtual void SetZoom(float zoom, bool tween = true) { throw new System.NotImplementedException(); }
		public virtual void ResetPlayerCamera(Vector3 position, float duration) { throw new System.NotImplementedException(); }
		public virtual void AddPauseObject(string key) { throw new System.NotImplementedException(); }
		public virtual void RemovePauseObject(string key) { throw new System.NotImplementedException(); }
		public virtual void Pause() { throw new System.NotImplementedException(); }
		public virtual void PausePlayerWithDialogue(string key, string dialogue, UnityAction onComplete = null) { throw new System.NotImplementedException(); }
		public virtual bool Invincible { get; set; }
		public virtual void HideGraphics() { throw new System.NotImplementedException(); }
		public virtual void ShowGraphics() { throw new System.NotImplementedException(); }
		public virtual void SetGraphicsActive(bool active) { throw new System.NotImplementedException(); }
		public virtual int Item { get; set; }
		public virtual int ItemIndex { get; set; }
		public virtual Item CurrentItem { get; set; }
		public virtual int Spell1Item { get; set; }
		public virtual int Spell2Item { get; set; }
		public virtual bool CanUseUseItem { get; set; }
		public virtual void SetUseItem(ushort itemID, int index, bool fromNetwork = false) { throw new System.NotImplementedException(); }
		public virtual void SetSpell(ushort itemID, int spellSlot, bool fromNetwork = false) { throw new System.NotImplementedException(); }
		public virtual void Pickup(ItemData itemData) { throw new System.NotImplementedException(); }
		public virtual float Health { get; set; }
		public virtual float MaxHealth { get; set; }
		public virtual float HealthPercentage { get; set; }
		public virtual float Mana { get; set; }
		public virtual float MaxMana { get; set; }
		public virtual float ManaPercentage { get; set; }
		public virtual float GetStat(StatType stat) { throw new System.NotImplementedException(); }
		public virtual void Heal(float health) { throw new System.NotImplementedException(); }
		public virtual void AddMana(float mana) { throw new System.NotImplementedException(); }
		public virtual void UseMana(float manaCost) { throw new System.NotImplementedException(); }
		public virtual void Hit(float time) { throw new System.NotImplementedException(); }
		public virtual void AddMoney(int amount, bool showNotification = false) { throw new System.NotImplementedException(); }
		public virtual void AddTickets(int amount, bool showNotification = false) { throw new System.NotImplementedException(); }
		public virtual void AddOrbs(int amount, bool showNotification = false) { throw new System.NotImplementedException(); }
		public virtual void AddEXP(ProfessionType profession, float exp) { throw new System.NotImplementedException(); }
		public virtual int MaxLevel() { throw new System.NotImplementedException(); }
		public virtual float FarmingSkill { get; set; }
		public virtual float FishingSkill { get; set; }
		public virtual float ExplorationSkill { get; set; }
		public virtual float WoodcuttingSkill { get; set; }
		public virtual int SmithingSkill { get; set; }
		public virtual bool Sleeping { get; set; }
		public virtual bool AbleToSleep { get; set; }
		public virtual bool ReadyToSleep { get; set; }
		public virtual bool CompleteOvernight { get; set; }
		public virtual bool LeftBed { get; set; }
		public virtual void RequestSleep(Bed bed) { throw new System.NotImplementedException(); }
		public virtual void FinishSleeping() { throw new System.NotImplementedException(); }
		public virtual void SkipSleep() { throw new System.NotImplementedException(); }
		public virtual void PassOut() { throw new System.NotImplementedException(); }
		public virtual byte emote { get; set; }
		public virtual void Emote(Emotes emote) { throw new System.NotImplementedException(); }
		public virtual void SetPlayerAnimation(PlayerAnimation animation) { throw new System.NotImplementedException(); }
		public virtual void CancelPlayerAnimation() { throw new System.NotImplementedException(); }
		public virtual bool IsFishing { get; set; }
		public virtual bool Petting { get; set; }
		public virtual void Pet() { throw new System.NotImplementedException(); }
		public virtual void SetPet(Pet newPet) { throw new System.NotImplementedException(); }
		public virtual bool Mounted { get; set; }
		public virtual bool InMineCart { get; set; }
		public virtual void SummonMount() { throw new System.NotImplementedException(); }
		public virtual void UnMount() { throw new System.NotImplementedException(); }
		public virtual void ChangeMount(PlayerMount mount) { throw new System.NotImplementedException(); }
		public virtual void DisplayChatBubble(string message) { throw new System.NotImplementedException(); }
		public virtual void SendChatMessage(string playerName, string message) { throw new System.NotImplementedException(); }
	}
}
