/*
 * Stores audio levels, display, gameplay and key-binding choices as a ZeroFormatter object whose
 * indexed properties are saved to bytes. Each button's binding is resolved on demand from a shared
 * default table. GetKeyBind fills the saved table from the defaults on first use and adds any
 * button the table lacks. Older settings therefore gain new bindings without a separate migration
 * step.
 */
using ZeroFormatter;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Wish{
	[ZeroFormattable]
	public class UserSettings{
			/// <summary>
			/// IgnoreFormat and static keep this table out of the saved bytes. It is the single
			/// source of defaults and must contain every Button that GetKeyBind may be asked for.
			/// </summary>
			[IgnoreFormat]
		public static readonly Dictionary<Button,ButtonData> DefaultKeybinds = new Dictionary<Button, ButtonData>(){
			{Button.Inventory, new ButtonData(){keyCode = KeyCode.I, secondKeyCode = KeyCode.Tab}},
			{Button.Jump, new ButtonData(){keyCode = KeyCode.Space}},
			{Button.Swing, new ButtonData(){keyCode = KeyCode.Mouse0}},
			{Button.Interact, new ButtonData(){keyCode = KeyCode.E}},
			{Button.Continue, new ButtonData(){keyCode = KeyCode.Return}},
			{Button.Back, new ButtonData(){keyCode = KeyCode.Backspace}},
			{Button.Skills, new ButtonData(){keyCode = KeyCode.K}},
			{Button.Quests, new ButtonData(){keyCode = KeyCode.L}},
			{Button.Map, new ButtonData(){keyCode = KeyCode.M}},
			{Button.InventorySlot1, new ButtonData(){keyCode = KeyCode.Alpha1}},
			{Button.InventorySlot2, new ButtonData(){keyCode = KeyCode.Alpha2}},
			{Button.InventorySlot3, new ButtonData(){keyCode = KeyCode.Alpha3}},
			{Button.InventorySlot4, new ButtonData(){keyCode = KeyCode.Alpha4}},
			{Button.InventorySlot5, new ButtonData(){keyCode = KeyCode.Alpha5}},
			{Button.InventorySlot6, new ButtonData(){keyCode = KeyCode.Alpha6}},
			{Button.InventorySlot7, new ButtonData(){keyCode = KeyCode.Alpha7}},
			{Button.InventorySlot8, new ButtonData(){keyCode = KeyCode.Alpha8}},
			{Button.InventorySlot9, new ButtonData(){keyCode = KeyCode.Alpha9}},
			{Button.InventorySlot10, new ButtonData(){keyCode = KeyCode.Alpha0}},
			{Button.Emote1, new ButtonData(){keyCode = KeyCode.F1}},
			{Button.Emote2, new ButtonData(){keyCode = KeyCode.F2}},
			{Button.Emote3, new ButtonData(){keyCode = KeyCode.F3}},
			{Button.Emote4, new ButtonData(){keyCode = KeyCode.F4}},
			{Button.Emote5, new ButtonData(){keyCode = KeyCode.F5}},
			{Button.Emote6, new ButtonData(){keyCode = KeyCode.F6}},
			{Button.Emote7, new ButtonData(){keyCode = KeyCode.F7}},
			{Button.Escape, new ButtonData(){keyCode = KeyCode.Escape}},
			{Button.Spell1, new ButtonData(){keyCode = KeyCode.Q}},
			{Button.Spell2, new ButtonData(){keyCode = KeyCode.R}},
			{Button.Up, new ButtonData(){keyCode = KeyCode.W}},
			{Button.Left, new ButtonData(){keyCode = KeyCode.A}},
			{Button.Down, new ButtonData(){keyCode = KeyCode.S}},
			{Button.Right, new ButtonData(){keyCode = KeyCode.D}}
		};
		/// <summary>
		/// The properties are virtual because the deserialized object is a segment subtype that
		/// overrides them to work against the byte buffer. The initial values apply only to
		/// settings built with new, not to settings read back from bytes.
		/// </summary>
		[Index(0)] public virtual float MasterAudioLevel{get;set;} = .4f;
		[Index(1)] public virtual float MusicAudioLevel{get;set;} = .5f;
		[Index(2)] public virtual float SoundEffectsAudioLevel{get;set;} = .5f;
		[Index(3)] public virtual float AmbientSoundAudioLevel{get;set;} = .5f;
		[Index(4)] public virtual SerializedVector4Int Resolution{get;set;}
		[Index(5)] public virtual int Zoom{get;set;} = 3;
		[Index(6)] public virtual bool PauseDuringDialogue{get;set;}
		[Index(7)] public virtual bool PauseDuringCutscenes{get;set;}
		[Index(8)] public virtual bool EnableCheats{get;set;}
		[Index(9)] public virtual int DaySpeed{get;set;} = 3;
		/// <summary>
		/// Starts null until GetKeyBind builds it. Index 10 is the last index here and must match
		/// the last index passed to WriteSize in the formatter.
		/// </summary>
		[Index(10)] public virtual Dictionary<Button,ButtonData> keyBinds{get;set;}
		/// <summary>
		/// Lookups change keyBinds as a side effect, so even a read-only query changes what the
		/// next save writes.
		/// </summary>
		public ButtonData GetKeyBind(Button button){
			// A null table means settings never held bindings; keyBinds starts as a copy of the
			// defaults, so a later write through keyBinds leaves DefaultKeybinds as they are.
			if(keyBinds == null){
				keyBinds = new Dictionary<Button,ButtonData>(DefaultKeybinds);
			}
			ButtonData data;
			// A found entry is returned as stored, so a saved rebinding takes precedence over the
			// default.
			if(keyBinds.TryGetValue(button, out data)){
				return data;
			}else{
				// Indexing DefaultKeybinds throws KeyNotFoundException for a button that has no
				// default entry. Every Button queried must therefore appear in that table.
				keyBinds[button] = DefaultKeybinds[button]; //if this runs on a key that didn't exist before, assign it the default value
				return keyBinds[button];
			}
		}
	}
}
