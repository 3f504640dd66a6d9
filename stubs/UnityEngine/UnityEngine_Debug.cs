// Stand-in for the Unity engine: Debug, writing to the console and to StandIn.LogWritten.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Debug
	{
		public static void Log(object message) { StandIn.Write(Text(message)); }
		public static void LogWarning(object message) { StandIn.Write("Warning: " + Text(message)); }
		public static void LogError(object message) { StandIn.Write("Error: " + Text(message)); }
		public static void LogException(Exception exception) { StandIn.Write("Exception: " + exception); }
		/// <summary>
		/// Draws nothing here, while Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}
}
