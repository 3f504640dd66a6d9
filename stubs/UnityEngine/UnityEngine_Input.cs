// Stand-in for the Unity engine: Input, whose state the host or a test sets through StandIn.Set*.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), wasHeld = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		internal static void Set(KeyCode key, bool isDown) { if (isDown) held.Add(key); else held.Remove(key); }
		internal static void SetAxis(string axis, float value) { axes[axis] = value; }

		/// <summary>Works out which keys went down or up since the last frame.</summary>
		internal static void BeginFrame()
		{
			down.Clear();
			up.Clear();
			foreach (KeyCode k in held) if (!wasHeld.Contains(k)) down.Add(k);
			foreach (KeyCode k in wasHeld) if (!held.Contains(k)) up.Add(k);
			wasHeld.Clear();
			wasHeld.UnionWith(held);
		}

		internal static void Reset()
		{
			held.Clear(); wasHeld.Clear(); down.Clear(); up.Clear(); axes.Clear();
			mousePosition = Vector3.zero;
		}

		internal static KeyCode MouseKey(int button) { return (KeyCode)((int)KeyCode.Mouse0 + button); }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return held.Contains(MouseKey(button)); }
		public static bool GetMouseButtonDown(int button) { return down.Contains(MouseKey(button)); }
		public static bool GetMouseButtonUp(int button) { return up.Contains(MouseKey(button)); }
		/// <summary>
		/// An axis that was never set gives 0 here, while Unity throws for an axis that is not set
		/// up.
		/// </summary>
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
		/// <summary>
		/// Same as GetAxis here, while in Unity GetAxis is smoothed over frames and GetAxisRaw is
		/// not.
		/// </summary>
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static Vector3 mousePosition { get; internal set; }
		public static bool anyKey { get { return held.Count > 0; } }
	}
}
