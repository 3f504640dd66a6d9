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
	public static partial class Settings
	{
		public static UserSettings UserSettings { get; set; }
		public static float MasterAudioLevel { get; set; }
		public static float MusicAudioLevel { get; set; }
		public static float SoundEffectsAudioLevel { get; set; }
		public static float AmbientSoundAudioLevel { get; set; }
		public static int Zoom { get; set; }
		public static int DaySpeed { get; set; }
		public static bool EnableCheats { get; set; }
		public static bool PauseDuringDialogue { get; set; }
		public static SerializedVector4Int Resolution { get; set; }
		public static void WriteSettingsToFile() { throw new System.NotImplementedException(); }
		public static void LoadSettings() { throw new System.NotImplementedException(); }
	}
}
