using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;

namespace Wish.Tests
{
	public class MenuTests : GameTest
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>
		/// A component as its scene or prefab holds it: built inactive, every unset object field
		/// given its own object (a game component's own fields filled the same way), then enabled.
		/// </summary>
		static T Build<T>(GameObject go = null, int depth = 1) where T : Component
		{
			go = go ?? new GameObject(typeof(T).Name);
			bool active = go.activeSelf;
			go.SetActive(false);
			var component = go.GetComponent<T>() ?? go.AddComponent<T>();
			Wire(component, depth);
			go.SetActive(active || go.transform.parent == null);
			return component;
		}

		static void Wire(object target, int depth)
		{
			for (var type = target.GetType(); type != null && type.Namespace == "Wish"; type = type.BaseType)
				foreach (var field in type.GetFields(Fields | BindingFlags.DeclaredOnly))
				{
					if (field.IsInitOnly || !(field.IsPublic || field.IsDefined(typeof(SerializeField))) || field.GetValue(target) as UnityEngine.Object != null)
						continue;
					var parent = ((Component)target).transform;
					if (field.FieldType == typeof(GameObject) || field.FieldType == typeof(Transform))
					{
						var go = new GameObject(field.Name);
						go.transform.SetParent(parent);
						field.SetValue(target, field.FieldType == typeof(Transform) ? go.transform : go);
					}
					else if (typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract && field.FieldType != typeof(Player))
					{
						var child = new GameObject(field.Name);
						child.transform.SetParent(parent);
						child.SetActive(false);
						var component = (Component)typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(field.FieldType).Invoke(child, null);
						if (depth > 0 && field.FieldType.Namespace == "Wish")
							Wire(component, depth - 1);
						child.SetActive(true);
						field.SetValue(target, component);
					}
				}
		}

		// A4: settings, key binds and the cheat console
		[Fact]
		public void SettingsScreenRebindsAKeyAndUnlocksCheatsWithThePassword()
		{
			Settings.LoadSettings();
			var console = new GameObject("Console").AddComponent<QFSW.QC.QuantumConsole>();
			var settings = Build<PlayerSettings>();
			StandIn.Step();
			Assert.True(File.Exists(Path.Combine(DataPath, "settings.save")));
			Assert.Equal(KeyCode.Space, Settings.UserSettings.GetKeyBind(Button.Jump).keyCode);

			settings.SetZoomLevel(0.3f);
			var zoomText = (TextMeshProUGUI)typeof(PlayerSettings).GetField("zoomTMP", Fields).GetValue(settings);
			var zoomSlider = (UnityEngine.UI.Slider)typeof(PlayerSettings).GetField("zoomSlider", Fields).GetValue(settings);
			Assert.Equal("3x", zoomText.text);
			Assert.Equal(0.5f, zoomSlider.value);

			settings.OpenKeybindsPanel();
			StandIn.Step();
			var row = UnityEngine.Object.FindObjectsOfType<Keybind>().Where(k => k.transform.parent.name == "keyBindsParent").Single(k => k.keybindTMP.text.StartsWith("Spell 1"));
			Assert.Equal("Spell 1: Q", row.keybindTMP.text);
			row.rebindButton.onClick.Invoke();
			Assert.False(PlayerInput.AllowInput);
			StandIn.SetKey(KeyCode.T, true);
			StandIn.Step();
			StandIn.SetKey(KeyCode.T, false);
			Assert.Equal("Spell1: T", row.keybindTMP.text);
			Assert.True(PlayerInput.AllowInput);
			Settings.LoadSettings();
			Assert.Equal(KeyCode.T, Settings.UserSettings.GetKeyBind(Button.Spell1).keyCode);
			// The defaults a fresh settings file starts from are left as they were.
			Assert.Equal(KeyCode.Q, new UserSettings().GetKeyBind(Button.Spell1).keyCode);

			var password = (TMP_InputField)typeof(PlayerSettings).GetField("cheatPasswordInputField", Fields).GetValue(settings);
			password.text = "letmein";
			settings.AttemptToConfirmCheatsPassword();
			Assert.False(Settings.EnableCheats);
			password.text = "ImACheater";
			settings.AttemptToConfirmCheatsPassword();
			Assert.True(Settings.EnableCheats);
			Assert.True(console.GenerateCommands);
			AssertNoExceptions();
		}
	}
}
