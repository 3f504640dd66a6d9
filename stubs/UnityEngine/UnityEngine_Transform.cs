// Stand-in for the Unity engine: Transform (hierarchy, local and world position, rotation and scale).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		/// <summary>Copies the local values, and a subclass's own fields (e.g. a RectTransform's size) when the types match.</summary>
		internal void CopyLocal(Transform source)
		{
			localPos = source.localPos;
			localRot = source.localRot;
			localScl = source.localScl;
			if (source.GetType() != GetType()) return;
			for (Type t = GetType(); t != typeof(Transform); t = t.BaseType)
				foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
					f.SetValue(this, f.GetValue(source));
		}

		/// <summary>Takes the place of the object's previous transform (AddComponent of a RectTransform).</summary>
		internal void TakeOver(Transform old)
		{
			CopyLocal(old);
			children = old.children;
			foreach (Transform child in children) child.parentTransform = this;
			parentTransform = old.parentTransform;
			if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(old)] = this;
		}

		public virtual Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public virtual Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public virtual Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public virtual Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value.x, value.y, value.z); } }

		public virtual Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public virtual Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Inverse(parentTransform.rotation) * value; }
		}
		public virtual Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public virtual Vector3 lossyScale { get { return parentTransform == null ? localScl : Scale(parentTransform.lossyScale, localScl); } }

		public virtual Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }
		public int childCount { get { return children.Count; } }

		public virtual Transform GetChild(int index) { return children[index]; }

		public virtual Transform Find(string n)
		{
			Transform current = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children)
					if (child.name == part) { next = child; break; }
				if (next == null) return null;
				current = next;
			}
			return current;
		}

		public virtual void SetParent(Transform parent) { SetParent(parent, true); }
		public virtual void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == parentTransform) return;
			for (Transform p = parent; p != null; p = p.parentTransform)
				if (p == this) { Debug.LogError("A transform cannot be parented to its own child."); return; }
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			SetParentRaw(parent);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				localScl = parent == null ? scale : Divide(scale, parent.lossyScale);
			}
			bool isActive = gameObject.activeInHierarchy;
			if (isActive && !wasActive) gameObject.ActivateTree();
			else if (wasActive && !isActive) gameObject.DeactivateTree();
		}

		internal void SetParentRaw(Transform parent)
		{
			if (parentTransform != null)
			{
				gameObject.sceneData = root.gameObject.sceneData;
				parentTransform.children.Remove(this);
			}
			parentTransform = parent;
			if (parent != null) parent.children.Add(this);
		}

		public virtual void SetAsFirstSibling() { SetSiblingIndex(0); }
		public virtual void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public virtual void SetSiblingIndex(int index)
		{
			// A root transform keeps its place here, unlike Unity, which also reorders root
			// objects within the scene.
			if (parentTransform == null) return;
			List<Transform> siblings = parentTransform.children;
			siblings.Remove(this);
			siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
		}

		public virtual Vector3 TransformPoint(Vector3 position)
		{
			Vector3 local = localPos + localRot * Scale(localScl, position);
			return parentTransform == null ? local : parentTransform.TransformPoint(local);
		}

		internal Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 local = parentTransform == null ? position : parentTransform.InverseTransformPoint(position);
			return Divide(Inverse(localRot) * (local - localPos), localScl);
		}

		public virtual void SetPositionAndRotation(Vector3 position, Quaternion rotation)
		{
			this.position = position;
			this.rotation = rotation;
		}

		public void Translate(Vector3 translation) { position = position + rotation * translation; }

		public virtual IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}
		static Quaternion Inverse(Quaternion q) { return new Quaternion { x = -q.x, y = -q.y, z = -q.z, w = q.w }; }
	}
}
