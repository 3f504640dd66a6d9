/*
 * Drives the settings screen. It loads saved values into sliders, toggles and the resolution
 * dropdown, and writes changes back to the static Settings store. Key rebinding is a small state
 * machine: RebindKey arms it and pauses input, Update polls for the next held key, and
 * ConfirmSetKeybind stores it and resumes input. Turning cheats on goes through a password menu
 * instead of the toggle itself. Initialize runs once, from Start or from an earlier outside call.
 */
using System;
using System.Collections.Generic;
using QFSW.QC;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Wish {
public class PlayerSettings : MonoBehaviour {
	[SerializeField]
	private Slider _masterVolumeSlider;

	[SerializeField]
	private Slider _musicVolumeSlider;

	[SerializeField]
	private Slider _soundEffectsVolumeSlider;

	[SerializeField]
	private Slider _ambientVolumeSlider;

	[SerializeField]
	private TMP_Dropdown _resolutionDropdown;

	[SerializeField]
	private Slider zoomSlider;

	[SerializeField]
	private TextMeshProUGUI zoomTMP;

	[SerializeField]
	private Toggle fullscreenToggle;

	[SerializeField]
	private Toggle cheatsToggle;

	[SerializeField]
	private Toggle pauseDuringDialogue;

	[SerializeField]
	private Slider daySpeedSlider;

	[SerializeField]
	private TextMeshProUGUI daySpeedTMP;

	[SerializeField]
	[Header("Key Binds")]
	private Keybind keybindsPrefab;

	[SerializeField]
	private GameObject keybindsPanel;

	[SerializeField]
	private Transform keyBindsParent;

	[SerializeField]
	private GameObject pressAnyKeyTMP;

	[SerializeField]
	private GameObject enableCheatsMenu;

	[SerializeField]
	private TMP_InputField cheatPasswordInputField;

	private bool initialized;

	/// <summary>
	/// Key captured by Update during a rebind and consumed by ConfirmSetKeybind.
	/// </summary>
	private KeyCode reboundKeybind;

	/// <summary>
	/// While true, Update scans the keyboard each frame. RebindKey sets it and ConfirmSetKeybind
	/// clears it.
	/// </summary>
	private bool attemptingToRebind;

	private Button currentButtonToRebind;

	private Keybind currentKeybind;

	/// <summary>
	/// Filled in Initialize from Screen.resolutions. SetResolution reads Screen.resolutions again
	/// by dropdown index, so both lists must keep the same order.
	/// </summary>
	private Resolution[] resolutions;

	/// <summary>
	/// Each time the menu is shown, it starts with the keybind panel hidden.
	/// </summary>
	private void OnEnable() {
		CloseKeyBindsPanel();
	}

	private void Start() {
		Initialize();
	}

	private void Update() {
		if (!attemptingToRebind) {
			return;
		}

		// Checks keys in enum order, so if several are held, the first in KeyCode order wins. The
		// break stops a second confirm in the same frame.
		foreach (KeyCode keyCode in Enum.GetValues(typeof(KeyCode))) {
			if (Input.GetKey(keyCode)) {
				reboundKeybind = keyCode;
				ConfirmSetKeybind();
				break;
			}
		}
	}

	public void SetMasterAudioLevel(float value) {
		Settings.MasterAudioLevel = value;
	}

	public void SetMusicAudioLevel(float value) {
		Settings.MusicAudioLevel = value;
	}

	public void SetSoundEffectsAudioLevel(float value) {
		Settings.SoundEffectsAudioLevel = value;
	}

	public void SetAmbientSoundAudioLevel(float value) {
		Settings.AmbientSoundAudioLevel = value;
	}

	public void SetZoomLevel(float value) {
		// Maps the 0–1 slider to a whole zoom of 2–4. For example, 0.6 lerps to 3.2 and rounds to
		// 3, so the slider snaps back to 0.5 and the label reads "3x".
		Settings.Zoom = Mathf.RoundToInt(Mathf.Lerp(2f, 4f, value));
		zoomTMP.text = Settings.Zoom + "x";
		zoomSlider.value = Mathf.InverseLerp(2f, 4f, Settings.Zoom);
		if ((bool)Player.Instance) {
			Player.Instance.SetZoom(Settings.Zoom);
		} else {
			// With no player yet, the zoom is applied once the owning player initializes. Each
			// call made before then adds its own listener.
			Player.OnPlayerInitializedAsOwner = (UnityAction)Delegate.Combine(Player.OnPlayerInitializedAsOwner, (UnityAction)delegate
			{
				Player.Instance.SetZoom(Settings.Zoom);
			});
		}
	}

	public void SetDaySpeed(float value) {
		// Maps the slider to a whole speed of 1–3. For example, 0.3 gives 1.6, which rounds to 2;
		// the label reads "30 min" and the slider snaps to 0.5.
		Settings.DaySpeed = Mathf.RoundToInt(Mathf.Lerp(1f, 3f, value));
		daySpeedTMP.text = GetTimeByDaySpeed();
		daySpeedSlider.value = Mathf.InverseLerp(1f, 3f, Settings.DaySpeed);
	}

	public void SetCheatsEnabled(bool enable) {
		Settings.EnableCheats = enable;
        // Command generation only changes if the console exists. The command table is cleared and
        // the console re-initialized so the new setting takes effect.
        if ((bool)QuantumConsole.Instance)
        {
			QuantumConsole.Instance.GenerateCommands = enable;
            QuantumConsoleProcessor.ClearCommandTable();
            QuantumConsole.Instance.Initialize();
		}
	}

	public void SetPauseDuringDialogue(bool enable) {
		Settings.PauseDuringDialogue = enable;
	}

	public void Initialize() {
		if (initialized) {
			return;
		}

		// Assigning slider and toggle values may fire their change handlers, so the UI is filled
		// from Settings before anything else changes.
		_masterVolumeSlider.value = Settings.MasterAudioLevel;
		_musicVolumeSlider.value = Settings.MusicAudioLevel;
		_soundEffectsVolumeSlider.value = Settings.SoundEffectsAudioLevel;
		_ambientVolumeSlider.value = Settings.AmbientSoundAudioLevel;
		zoomSlider.value = Mathf.InverseLerp(2f, 4f, Settings.Zoom);
		zoomTMP.text = Settings.Zoom + "x";
		daySpeedSlider.value = Mathf.InverseLerp(1f, 3f, Settings.DaySpeed);
		daySpeedTMP.text = GetTimeByDaySpeed();
		// Counts as fullscreen only when the mode is 2, the value SetFullscreen writes for true;
		// it writes 3 for false.
		fullscreenToggle.isOn = Settings.Resolution.z == 2;
		pauseDuringDialogue.isOn = Settings.PauseDuringDialogue;
		// Cheats always start off when the menu loads, whatever was saved; they can only be turned
		// on again through the password menu.
		SetCheatsEnabled(false);
		cheatsToggle.isOn = false;
		SetPauseDuringDialogue(Settings.PauseDuringDialogue);
		// Applies the saved resolution first, so that Screen.width and Screen.height below match
		// it when the dropdown entry is chosen.
		Screen.SetResolution(Settings.Resolution.x, Settings.Resolution.y, (FullScreenMode)Settings.Resolution.z, Settings.Resolution.w);
		resolutions = Screen.resolutions;
		_resolutionDropdown.ClearOptions();
		List<string> resolutionOptions = new List<string>();
		int currentIndex = 0;
		// If several refresh rates share the current size, the last one wins. If none matches, the
		// index stays 0.
		for (int i = 0; i < resolutions.Length; i++) {
			string label = resolutions[i].width + " x " + resolutions[i].height + " (" + resolutions[i].refreshRate + ")";
			resolutionOptions.Add(label);
			if (resolutions[i].width == Screen.width && resolutions[i].height == Screen.height) {
				currentIndex = i;
			}
		}

		_resolutionDropdown.AddOptions(resolutionOptions);
		_resolutionDropdown.RefreshShownValue();
		_resolutionDropdown.value = currentIndex;
		SetupKeybindButtons();
		CloseKeyBindsPanel();
		CloseConfirmCheatMenu();
		// Turning the toggle on is undone without notifying listeners, and the password menu opens
		// instead. Turning it off passes through untouched.
		cheatsToggle.onValueChanged.AddListener(delegate (bool x) {
			if (x) {
				EnableConfirmCheatMenu();
				cheatsToggle.SetIsOnWithoutNotify(false);
			}
		});
		// Saves the settings as they stand after loading.
		Settings.WriteSettingsToFile();
		initialized = true;
	}

	public void SetResolution(int resolutionIndex) {
		Resolution resolution = Screen.resolutions[resolutionIndex];
		// Keeps the current fullscreen mode (z) and takes width, height and refresh rate from the
		// chosen entry.
		Settings.Resolution = new SerializedVector4Int(resolution.width, resolution.height, Settings.Resolution.z, resolution.refreshRate);
		Screen.SetResolution(Settings.Resolution.x, Settings.Resolution.y, (FullScreenMode)Settings.Resolution.z, Settings.Resolution.w);
	}

	public void SetFullscreen(bool isFullscreen) {
		// Only the mode changes: 2 for fullscreen, 3 otherwise, cast straight to FullScreenMode.
		Settings.Resolution = new SerializedVector4Int(Settings.Resolution.x, Settings.Resolution.y, isFullscreen ? 2 : 3, Settings.Resolution.w);
		Screen.SetResolution(Settings.Resolution.x, Settings.Resolution.y, (FullScreenMode)Settings.Resolution.z, Settings.Resolution.w);
	}

	public string GetTimeByDaySpeed() {
		// Speeds 1–5 each have a label. Any other value falls back to the same "20 min" as speed
		// 3.
		switch (Settings.DaySpeed) {
			default:
				return "20 min";
			case 1:
				return "40 min";
			case 2:
				return "30 min";
			case 3:
				return "20 min";
			case 4:
				return "15 min";
			case 5:
				return "12 min";
		}
	}

	public void OpenKeybindsPanel() {
		keybindsPanel.SetActive(value: true);
		// Rows are rebuilt each time the panel opens, so labels show the current bindings.
		SetupKeybindButtons();
		pressAnyKeyTMP.SetActive(value: false);
	}

	public void CloseKeyBindsPanel() {
		keybindsPanel.SetActive(value: false);
	}

	public void RebindKey(Button button, Keybind keybind) {
		pressAnyKeyTMP.SetActive(value: true);
		attemptingToRebind = true;
		currentButtonToRebind = button;
		currentKeybind = keybind;
		// Game input stays disabled under the "keybinds" key until ConfirmSetKeybind re-enables it
		// under the same key.
		PlayerInput.DisableInput("keybinds");
	}

	public void ConfirmSetKeybind() {
		pressAnyKeyTMP.SetActive(value: false);
		// Escape cancels the rebind and leaves the old binding. Only the primary key is replaced;
		// the second key is copied over from the existing entry.
		if (reboundKeybind != KeyCode.Escape) {
			Settings.UserSettings.keyBinds[currentButtonToRebind] = new ButtonData
			{
				keyCode = reboundKeybind,
				secondKeyCode = Settings.UserSettings.keyBinds[currentButtonToRebind].secondKeyCode
			};
			currentKeybind.keybindTMP.text = currentButtonToRebind + ": " + reboundKeybind;
			Settings.WriteSettingsToFile();
		}

		attemptingToRebind = false;
		PlayerInput.EnableInput("keybinds");
	}

	private void SetupKeybindButtons() {
		// Destroy takes effect at the end of the frame, so old rows are still present while the
		// new ones are added below.
		foreach (Transform child in keyBindsParent) {
			UnityEngine.Object.Destroy(child.gameObject);
		}

		SetupKeybindFromSettings(Button.Up);
		SetupKeybindFromSettings(Button.Left);
		SetupKeybindFromSettings(Button.Down);
		SetupKeybindFromSettings(Button.Right);
		SetupKeybindFromSettings(Button.Jump);
		SetupKeybindFromSettings(Button.Interact);
		SetupKeybindFromSettings(Button.Spell1);
		SetupKeybindFromSettings(Button.Spell2);
		SetupKeybindFromSettings(Button.Inventory);
		SetupKeybindFromSettings(Button.Skills);
		SetupKeybindFromSettings(Button.Quests);
		SetupKeybindFromSettings(Button.Map);
		SetupKeybindFromSettings(Button.Emote1);
		SetupKeybindFromSettings(Button.Emote2);
		SetupKeybindFromSettings(Button.Emote3);
		SetupKeybindFromSettings(Button.Emote4);
		SetupKeybindFromSettings(Button.Emote5);
		SetupKeybindFromSettings(Button.Emote6);
	}

	private void SetupKeybindFromSettings(Button button) {
		SetupKeybind(button, Settings.UserSettings.GetKeyBind(button));
	}

	private void SetupKeybind(Button button, ButtonData buttonData) {
		// Each row's click handler captures its own button and row, so clicking re-arms a rebind
		// for that button only.
		Keybind newKeybind = Instantiate(keybindsPrefab, keyBindsParent);
		newKeybind.rebindButton.onClick.AddListener(delegate
		{
			RebindKey(button, newKeybind);
		});
		newKeybind.keybindTMP.text = GetButtonName(button) + ": " + buttonData.keyCode;
	}

	private string GetButtonName(Button button) {
		// Numbered buttons get a space before their number. Every other button uses its enum name.
		return button switch {
			Button.Spell1 => "Spell 1",
			Button.Spell2 => "Spell 2",
			Button.Emote1 => "Emote 1",
			Button.Emote2 => "Emote 2",
			Button.Emote3 => "Emote 3",
			Button.Emote4 => "Emote 4",
			Button.Emote5 => "Emote 5",
			Button.Emote6 => "Emote 6",
			_ => button.ToString(),
		};
	}

	public void EnableConfirmCheatMenu() {
		// Uses its own "cheats" input key, separate from the rebind key, and CloseConfirmCheatMenu
		// re-enables the same one.
		PlayerInput.DisableInput("cheats");
		enableCheatsMenu.SetActive(value: true);
	}

	public void CloseConfirmCheatMenu() {
		PlayerInput.EnableInput("cheats");
		enableCheatsMenu.SetActive(value: false);
	}

	public void AttemptToConfirmCheatsPassword() {
		// A wrong entry only closes the menu, leaving the toggle off and cheats unchanged.
		if (cheatPasswordInputField.text.Equals("ImACheater")) {
			cheatsToggle.SetIsOnWithoutNotify(true);
			SetCheatsEnabled(enable: true);
		}

		CloseConfirmCheatMenu();
	}
}
}
