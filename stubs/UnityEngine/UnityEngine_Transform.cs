// Stand-in for the Unity engine: Transform (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Transform : Component, IEnumerable
	{
		public virtual Vector3 position { get; set; }
		public virtual Vector3 localPosition { get; set; }
		public virtual Vector3 localScale { get; set; }
		public virtual Vector3 lossyScale { get; set; }
		public virtual Quaternion rotation { get; set; }
		public virtual Vector3 eulerAngles { get; set; }
		public virtual Vector3 localEulerAngles { get; set; }
		public virtual Transform parent { get; set; }
		public virtual Transform GetChild(int index) { throw new System.NotImplementedException(); }
		public virtual Transform Find(string n) { throw new System.NotImplementedException(); }
		public virtual void SetParent(Transform parent) { throw new System.NotImplementedException(); }
		public virtual void SetParent(Transform parent, bool worldPositionStays) { throw new System.NotImplementedException(); }
		public virtual void SetAsFirstSibling() { throw new System.NotImplementedException(); }
		public virtual void SetAsLastSibling() { throw new System.NotImplementedException(); }
		public virtual void SetSiblingIndex(int index) { throw new System.NotImplementedException(); }
		public virtual Vector3 TransformPoint(Vector3 position) { throw new System.NotImplementedException(); }
		public virtual void SetPositionAndRotation(Vector3 position, Quaternion rotation) { throw new System.NotImplementedException(); }
		public virtual IEnumerator GetEnumerator() { throw new System.NotImplementedException(); }
	}
}
