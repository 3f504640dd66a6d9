// Stand-in for the Unity engine: ScriptableObject (data assets; Awake and OnEnable are sent on creation).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public partial class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject created = CreateBlank(type);
			created.SendCreated();
			return created;
		}

		internal static ScriptableObject CreateBlank(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }

		internal void SendCreated()
		{
			foreach (string message in new[] { "Awake", "OnEnable" })
			{
				for (Type t = GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
				{
					MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
					if (m == null) continue;
					try { m.Invoke(this, null); }
					catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
					break;
				}
			}
		}
	}
}
