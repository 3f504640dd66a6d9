/*
 * Every static property forwards to UserSettings, whose getter builds defaults the first time it
 * is read. As a result, reads made before LoadSettings see defaults and never see null.
 * LoadSettings replaces the stored settings with the file's contents, or with defaults when the
 * file is missing, unreadable or deserializes to null. WriteSettingsToFile serializes whatever
 * settings are current, and changes reach disk only through that call.
 */
using System;
using System.IO;
using UnityEngine;
using ZeroFormatter;

namespace Wish
{
	/// <summary>
	/// The user's settings, kept in one ZeroFormatter file in the persistent data folder; the
	/// properties below read and write the loaded UserSettings.
	/// </summary>
	public static class Settings
	{
		/// <summary>
		/// Stored under Application.persistentDataPath.
		/// </summary>
		private const string FileName = "settings.save";

		private static UserSettings _userSettings;

		public static UserSettings UserSettings
		{
			// Never returns null; defaults are created on demand.
			get { return _userSettings ?? (_userSettings = DefaultSettings()); }
			// Assigning null makes the next read rebuild the defaults.
			set { _userSettings = value; }
		}

		public static float MasterAudioLevel { get => UserSettings.MasterAudioLevel; set => UserSettings.MasterAudioLevel = value; }
		public static float MusicAudioLevel { get => UserSettings.MusicAudioLevel; set => UserSettings.MusicAudioLevel = value; }
		public static float SoundEffectsAudioLevel { get => UserSettings.SoundEffectsAudioLevel; set => UserSettings.SoundEffectsAudioLevel = value; }
		public static float AmbientSoundAudioLevel { get => UserSettings.AmbientSoundAudioLevel; set => UserSettings.AmbientSoundAudioLevel = value; }
		public static int Zoom { get => UserSettings.Zoom; set => UserSettings.Zoom = value; }
		public static int DaySpeed { get => UserSettings.DaySpeed; set => UserSettings.DaySpeed = value; }
		public static bool EnableCheats { get => UserSettings.EnableCheats; set => UserSettings.EnableCheats = value; }
		public static bool PauseDuringDialogue { get => UserSettings.PauseDuringDialogue; set => UserSettings.PauseDuringDialogue = value; }
		/// <summary>
		/// Defaults hold the screen width and height followed by 3 and 60.
		/// </summary>
		public static SerializedVector4Int Resolution { get => UserSettings.Resolution; set => UserSettings.Resolution = value; }

		/// <summary>
		/// With a null data path this becomes the bare relative name.
		/// </summary>
		private static string FilePath => Path.Combine(Application.persistentDataPath ?? "", FileName);

		public static void WriteSettingsToFile()
		{
			// Overwrites the whole file; I/O errors from File.WriteAllBytes are not caught here.
			File.WriteAllBytes(FilePath, ZeroFormatterSerializer.Serialize(UserSettings));
		}

		// Defaults when there is no file or it cannot be read.
		public static void LoadSettings()
		{
			// Cleared first so a failed or missing read falls through to defaults below.
			_userSettings = null;
			if (File.Exists(FilePath))
			{
				try
				{
					_userSettings = ZeroFormatterSerializer.Deserialize<UserSettings>(File.ReadAllBytes(FilePath));
				}
				catch (Exception e)
				{
					// Only the message is logged, and loading continues with defaults.
					Debug.LogError("Could not read the settings file: " + e.Message);
				}
			}
			// Also catches a file that deserializes to null.
			if (_userSettings == null)
				_userSettings = DefaultSettings();
		}

		// Windowed at the current screen size.
		private static UserSettings DefaultSettings()
		{
			// Fields other than Resolution keep UserSettings' own initial values.
			return new UserSettings
			{
				Resolution = new SerializedVector4Int(Screen.width, Screen.height, 3, 60)
			};
		}
	}
}
