// Stand-in for the Unity engine: UnityEvent, a list of listeners called in the order they were added.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public partial class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public virtual void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public virtual void RemoveAllListeners() { listeners.Clear(); }
		/// <summary>
		/// Only listeners added in code are called, while Unity also calls those set up in the
		/// inspector.
		/// </summary>
		public virtual void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
	}
	public partial class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public virtual void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
	}
}
