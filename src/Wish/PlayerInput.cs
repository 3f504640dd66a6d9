/*
 * Gates keyboard input through static state shared by every caller. Input is blocked while any id
 * sits in disableInputObjects, and a single button is blocked while any id is registered for it in
 * DisabledButtons. GetButton, GetButtonDown and GetButtonUp check both before reading the bound
 * primary and secondary keys, unless told to ignore them. The Allow flags are only stored and
 * reset here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
    public class PlayerInput : MonoBehaviour, IPlayerOwnerInitialized
    {
        /// <summary>
        /// Ids of whatever currently blocks input. Because this is a set, disabling twice with one
        /// id needs only one EnableInput to undo.
        /// </summary>
        public static HashSet<string> disableInputObjects = new HashSet<string>();
     
        [HideInInspector]
        public static Dictionary<Button, HashSet<string>> DisabledButtons { get; set; } = new Dictionary<Button, HashSet<string>>();

        public static bool AllowChangeActionBarItem { get; set; } = true;
        public static bool AllowMovement { get; set; } = true;
        public static bool AllowArrowKeys { get; set; } = true;


        public static bool AllowInput
        {
            get { return disableInputObjects.Count <= 0; }
        }

        private void Awake()
        {
        }

        private void Update()
        {
            disableInputObjects.RemoveWhere(item => item == null);
        }

        /// <summary>
        /// Unlike Initialize, this also resets the movement and arrow key flags. Neither method
        /// clears DisabledButtons.
        /// </summary>
        public static void ResetInput()
        {
            disableInputObjects = new HashSet<string>();
            AllowChangeActionBarItem = true;
            AllowMovement = true;
            AllowArrowKeys = true;
        }

        public static bool GetButton(Button button, bool ignoreAllowInput = false)
        {
            if (!ignoreAllowInput)
            {
                if (!AllowInput || DisabledButtons.ContainsKey(button) || disableInputObjects.Count > 0)
                {
                    return false;
                }
            }

            // Either the primary or the secondary binding counts as pressed.
            ButtonData buttonData = Settings.UserSettings.GetKeyBind(button);
            return Input.GetKey(buttonData.keyCode) || Input.GetKey(buttonData.secondKeyCode);
        }

        public static bool GetButtonDown(Button button, bool ignoreAllowInput = false)
        {
            if (!ignoreAllowInput)
            {
                if (!AllowInput || DisabledButtons.ContainsKey(button) || disableInputObjects.Count > 0)
                {
                    return false;
                }
            }

            ButtonData buttonData = Settings.UserSettings.GetKeyBind(button);
            return Input.GetKeyDown(buttonData.keyCode) || Input.GetKeyDown(buttonData.secondKeyCode);
        }

        public static bool GetButtonUp(Button button, bool ignoreAllowInput = false)
        {
            if (!ignoreAllowInput)
            {
                if (!AllowInput || DisabledButtons.ContainsKey(button) || disableInputObjects.Count > 0)
                {
                    return false;
                }
            }

            ButtonData buttonData = Settings.UserSettings.GetKeyBind(button);
            return Input.GetKeyUp(buttonData.keyCode) || Input.GetKeyUp(buttonData.secondKeyCode);
        }

        public static string ButtonName(Button button)
        {
            string buttonName = "";

            // Number-row, minus and equals keys get short labels. Any other key falls back to its
            // KeyCode name, for example Space.
            switch (Settings.UserSettings.GetKeyBind(button).keyCode)
            {
                case KeyCode.Alpha0: buttonName = "0"; break;
                case KeyCode.Alpha1: buttonName = "1"; break;
                case KeyCode.Alpha2: buttonName = "2"; break;
                case KeyCode.Alpha3: buttonName = "3"; break;
                case KeyCode.Alpha4: buttonName = "4"; break;
                case KeyCode.Alpha5: buttonName = "5"; break;
                case KeyCode.Alpha6: buttonName = "6"; break;
                case KeyCode.Alpha7: buttonName = "7"; break;
                case KeyCode.Alpha8: buttonName = "8"; break;
                case KeyCode.Alpha9: buttonName = "9"; break;
                case KeyCode.Minus: buttonName = "-"; break;
                case KeyCode.Equals: buttonName = "="; break;
            }

            return buttonName == "" ? Settings.UserSettings.GetKeyBind(button).keyCode.ToString() : buttonName;
        }

        public static void DisableInput(string obj)
        {
            disableInputObjects.Add(obj);
        }

        /// <summary>
        /// Removes only this id; input stays blocked while any other id remains.
        /// </summary>
        public static void EnableInput(string obj)
        {
            disableInputObjects.Remove(obj);
        }

        public void Initialize()
        {
            // Resets the blocking set and the action bar flag, leaving the movement and arrow key
            // flags unchanged.
            disableInputObjects = new HashSet<string>();
            AllowChangeActionBarItem = true;
        }

        public static void AddDisableButton(string id, Button button)
        {
            // Each button keeps the set of ids disabling it, so several callers can disable it
            // independently.
            if (!DisabledButtons.ContainsKey(button))
            {
                DisabledButtons[button] = new HashSet<string>();
            }
            DisabledButtons[button].Add(id);
        }

        public static void RemoveDisableButton(string id, Button button)
        {
            if (DisabledButtons.ContainsKey(button))
            {
                DisabledButtons[button].Remove(id);
                // The entry is removed once its last id is gone, because the button checks treat
                // the mere presence of a key as disabled.
                if (DisabledButtons[button].Count <= 0)
                {
                    DisabledButtons.Remove(button);
                }
            }
        }
    }
}
