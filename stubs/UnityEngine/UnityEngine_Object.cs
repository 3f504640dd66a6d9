// Stand-in for the Unity engine: Object, with Unity's null semantics, Instantiate, Destroy and Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public partial class Object
	{
		static int nextInstanceId;
		int instanceId = ++nextInstanceId;
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public virtual HideFlags hideFlags { get; set; }
		public virtual int GetInstanceID() { return instanceId; }
		public static implicit operator bool(Object exists) { return !ReferenceEquals(exists, null) && !exists.destroyed; }
		public static bool operator ==(Object x, Object y)
		{
			bool xNull = !x, yNull = !y;
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object other) { return other == null ? !this : other is Object o && this == o; }
		public override int GetHashCode() { return instanceId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) StandIn.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (obj) obj.DestroyNow(); }
		internal virtual void DestroyNow() { destroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.sceneData = StandIn.DontDestroyScene;
		}

		public static T Instantiate<T>(T original) where T : Object { return Clone(original, null, false, default, default); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return Clone(original, parent, false, default, default); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Clone(original, null, true, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return Clone(original, parent, true, position, rotation); }

		static T Clone<T>(T original, Transform parent, bool place, Vector3 position, Quaternion rotation) where T : Object
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.instanceId = ++nextInstanceId;
				copy.name = original.name + "(Clone)";
				RemapFields(copy, new Dictionary<Object, Object>());
				return (T)copy;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneHierarchy(source, map);
			clone.name = source.name + "(Clone)";
			foreach (Object o in new List<Object>(map.Values)) RemapFields(o, map);
			Transform t = clone.transform;
			if (parent != null) t.SetParentRaw(parent);
			if (place) { t.position = position; t.rotation = rotation; }
			clone.ActivateTree();
			return original is GameObject ? (T)(Object)clone : (T)map[original];
		}

		static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, source.transform.GetType(), false);
			map[source] = go;
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelfFlag = source.activeSelfFlag;
			Transform st = source.transform, t = go.transform;
			map[st] = t;
			t.CopyLocal(st);
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				// Every field is copied, private unmarked ones too, whereas Unity's Instantiate
				// copies only serialized fields and leaves the others at their initial values.
				var copy = (Component)c.MemberwiseClone();
				copy.instanceId = ++nextInstanceId;
				copy.ResetForClone(go);
				go.components.Add(copy);
				if (copy is MonoBehaviour mb) StandIn.RegisterBehaviour(mb);
				map[c] = copy;
			}
			foreach (Transform child in st.children)
				CloneHierarchy(child.gameObject, map).transform.SetParentRaw(t);
			return go;
		}

		static void RemapFields(Object target, Dictionary<Object, Object> map)
		{
			if (target is GameObject || target is Transform) return;
			for (Type type = target.GetType(); type != typeof(Component) && type != typeof(Object); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.FieldType.IsPrimitive || f.FieldType == typeof(string)) continue;
					object value = f.GetValue(target);
					object mapped = RemapValue(value, map);
					if (!ReferenceEquals(mapped, value)) f.SetValue(target, mapped);
				}
			}
		}

		static object RemapValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object m) ? m : value;
			// Serialized events and trigger entries are copied per clone, as Unity copies serialized data.
			if (value is EventSystems.EventTrigger.Entry trigger) return new EventSystems.EventTrigger.Entry { eventID = trigger.eventID, callback = (Events.UnityEvent<EventSystems.BaseEventData>)RemapValue(trigger.callback, map) };
			if (value != null && value.GetType().Namespace == "UnityEngine.Events" && value.GetType().Name.StartsWith("UnityEvent"))
			{
				object copy = Activator.CreateInstance(value.GetType());
				FieldInfo listeners = value.GetType().GetField("listeners", BindingFlags.Instance | BindingFlags.NonPublic);
				((IList)listeners.GetValue(copy)).Clear();
				foreach (object call in (IList)listeners.GetValue(value)) ((IList)listeners.GetValue(copy)).Add(call);
				return copy;
			}
			if (value is Array array && array.Rank == 1)
			{
				var copy = (Array)array.Clone();
				if (!array.GetType().GetElementType().IsValueType)
					for (int i = 0; i < copy.Length; i++) copy.SetValue(RemapValue(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(RemapValue(item, map));
				return copy;
			}
			if (value is IDictionary dictionary && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				// Each clone gets its own dictionary, as each instance of a component has its own.
				var copy = (IDictionary)Activator.CreateInstance(value.GetType());
				// The entries are copied too, though Unity does not serialize dictionaries, so a
				// Unity clone's field keeps only what its initializer made.
				foreach (DictionaryEntry pair in dictionary) copy[RemapValue(pair.Key, map)] = RemapValue(pair.Value, map);
				return copy;
			}
			if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(HashSet<>))
			{
				// A set is never serialized: each instance has its own, as its field initializer made it.
				return Activator.CreateInstance(value.GetType());
			}
			// Other reference values, such as instances of plain serializable classes, stay shared
			// by original and clone, whereas Unity gives the clone its own copy.
			return value;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (T found in FindAll<T>()) return found;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return new List<T>(FindAll<T>()).ToArray(); }

		static IEnumerable<T> FindAll<T>() where T : Object
		{
			foreach (GameObject go in StandIn.LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (go is T asT) { yield return asT; continue; }
				foreach (Component c in go.components.ToArray())
					if (c is T found && c) yield return found;
			}
		}
	}
}
