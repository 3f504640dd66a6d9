// Stand-in for the Unity engine: GameObject (components, activation, tags, scenes, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal StandIn.SceneData sceneData;
		Transform ownTransform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, typeof(Transform), false) { }
		internal GameObject(string name, Type transformType, bool unused)
		{
			this.name = name;
			StandIn.RegisterObject(this);
			ownTransform = (Transform)Activator.CreateInstance(transformType, true);
			ownTransform.Attach(this);
			components.Add(ownTransform);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !activeSelfFlag) return false;
				Transform p = ownTransform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}
		/// <summary>
		/// Any string is kept here, while Unity rejects a tag not defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is kept here, while Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer { get; set; }
		public Scene scene { get { return new Scene(ownTransform.root.gameObject.sceneData); } }
		public bool CompareTag(string tag) { return this.tag == tag; }

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value || destroyed) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			bool now = activeInHierarchy;
			if (now && !was) ActivateTree();
			else if (was && !now) DeactivateTree();
		}

		/// <summary>Awake and OnEnable for this active object and its active children, parents first.</summary>
		internal void ActivateTree()
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && mb && gameObject.activeInHierarchy) mb.Activate();
			foreach (Transform child in ownTransform.children.ToArray())
				if (child) child.gameObject.ActivateTree();
		}

		internal void DeactivateTree()
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && mb) mb.Deactivate(true);
			foreach (Transform child in ownTransform.children.ToArray())
				if (child && child.gameObject.activeSelfFlag) child.gameObject.DeactivateTree();
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			if (activeInHierarchy) DeactivateTree();
			DestroyTree();
			Transform p = ownTransform.parent;
			if (p != null) p.children.Remove(ownTransform);
		}

		void DestroyTree()
		{
			foreach (Transform child in ownTransform.children.ToArray()) child.gameObject.DestroyTree();
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb) mb.SendDestroy();
			foreach (Component c in components) c.destroyed = true;
			destroyed = true;
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject go in StandIn.LiveObjects())
				{
					if (go.transform.parent != null || go.name != rootName || !go.activeInHierarchy) continue;
					if (slash < 0) return go;
					Transform found = go.transform.Find(path.Substring(slash + 1));
					if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
				}
				return null;
			}
			foreach (GameObject go in StandIn.LiveObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T found && !c.destroyed) return found;
			return default;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components)
				if (c is T found && !c.destroyed) list.Add(found);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return default;
			T own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in ownTransform.children)
			{
				T found = child.gameObject.GetComponentInChildren<T>(includeInactive);
				if (found != null) return found;
			}
			return default;
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}

		void CollectInChildren<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			list.AddRange(GetComponents<T>());
			foreach (Transform child in ownTransform.children) child.gameObject.CollectInChildren(list, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = ownTransform; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default;
		}

		public T AddComponent<T>() where T : Component
		{
			if (typeof(Transform).IsAssignableFrom(typeof(T)))
			{
				if (ownTransform is T same) return same;
				var replacement = (Transform)Activator.CreateInstance(typeof(T), true);
				replacement.Attach(this);
				replacement.TakeOver(ownTransform);
				components[components.IndexOf(ownTransform)] = replacement;
				ownTransform.destroyed = true;
				ownTransform = replacement;
				return (T)(Component)replacement;
			}
			T component = (T)Activator.CreateInstance(typeof(T), true);
			component.Attach(this);
			components.Add(component);
			if (component is MonoBehaviour mb)
			{
				StandIn.RegisterBehaviour(mb);
				if (activeInHierarchy) mb.Activate();
			}
			return component;
		}
	}
}
