// Stand-in for the Unity engine: Component, a part attached to a GameObject.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Component : Object
	{
		GameObject owner;

		internal void Attach(GameObject go) { owner = go; }
		internal virtual void ResetForClone(GameObject go) { owner = go; destroyed = false; }

		public virtual GameObject gameObject { get { return owner; } }
		public virtual Transform transform { get { return owner?.transform; } }
		public override string name { get { return owner != null ? owner.name : base.name; } set { if (owner != null) owner.name = value; else base.name = value; } }
		public virtual T GetComponent<T>() { return owner.GetComponent<T>(); }
		public virtual T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(false); }
		public virtual T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }
		public virtual T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(false); }
		public virtual T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public virtual T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
		public virtual T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		/// <summary>
		/// A tag that is not defined only gives false here, while Unity reports an error for it.
		/// </summary>
		public virtual bool CompareTag(string tag) { return owner.tag == tag; }

		internal override void DestroyNow()
		{
			if (destroyed) return;
			if (this is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
			if (this is MonoBehaviour mb) { mb.Deactivate(gameObject.activeInHierarchy); mb.SendDestroy(); }
			owner.components.Remove(this);
			destroyed = true;
		}
	}
}
