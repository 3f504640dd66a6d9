// Stand-in for the Unity engine: Component (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Component : Object
	{
		public virtual GameObject gameObject { get; set; }
		public virtual Transform transform { get; set; }
		public virtual T GetComponent<T>() { throw new System.NotImplementedException(); }
		public virtual T GetComponentInChildren<T>() { throw new System.NotImplementedException(); }
		public virtual T GetComponentInChildren<T>(bool includeInactive) { throw new System.NotImplementedException(); }
		public virtual T[] GetComponentsInChildren<T>() { throw new System.NotImplementedException(); }
		public virtual T[] GetComponentsInChildren<T>(bool includeInactive) { throw new System.NotImplementedException(); }
		public virtual T GetComponentInParent<T>() { throw new System.NotImplementedException(); }
		public virtual T[] GetComponents<T>() { throw new System.NotImplementedException(); }
		public virtual bool CompareTag(string tag) { throw new System.NotImplementedException(); }
	}
}
