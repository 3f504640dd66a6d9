/*
 * Switches four interface objects off and then back on: the UI child of Player, the UI child of
 * Manager, and the ScreenFade and Quantum Console children of SharedManager. Each one is found by
 * name, and any lookup that returns null is skipped.
 */
using UnityEngine;

namespace Wish {
public class EasySelection {
	public static void EasySelectOn() {
		Utilities.FindObject(GameObject.Find("Player"), "UI")?.SetActive(false);
		Utilities.FindObject(GameObject.Find("SharedManager"), "ScreenFade")?.SetActive(false);
		Utilities.FindObject(GameObject.Find("Manager"), "UI")?.SetActive(false);
		Utilities.FindObject(GameObject.Find("SharedManager"), "Quantum Console")?.SetActive(false);
	}
	/// <summary>
	/// Restores the same four objects as EasySelectOn. They are enabled even if they were inactive
	/// before EasySelectOn ran.
	/// </summary>
	public static void EasySelectOff() {
		Utilities.FindObject(GameObject.Find("Player"), "UI")?.SetActive(true);
		Utilities.FindObject(GameObject.Find("SharedManager"), "ScreenFade")?.SetActive(true);
		Utilities.FindObject(GameObject.Find("Manager"), "UI")?.SetActive(true);
		Utilities.FindObject(GameObject.Find("SharedManager"), "Quantum Console")?.SetActive(true);
	}
}
}
