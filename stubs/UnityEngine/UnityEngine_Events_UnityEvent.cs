// Stand-in for the Unity engine: UnityEvent (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public partial class UnityEvent
	{
		public virtual void AddListener(UnityAction call) { throw new System.NotImplementedException(); }
		public virtual void Invoke() { throw new System.NotImplementedException(); }
		public virtual void RemoveAllListeners() { throw new System.NotImplementedException(); }
	}
	public partial class UnityEvent<T0>
	{
		public virtual void AddListener(UnityAction<T0> call) { throw new System.NotImplementedException(); }
	}
}
