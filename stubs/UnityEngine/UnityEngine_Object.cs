// Stand-in for the Unity engine: Object (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Object
	{
		public virtual string name { get; set; }
		public virtual HideFlags hideFlags { get; set; }
		public virtual int GetInstanceID() { throw new System.NotImplementedException(); }
		public static implicit operator bool(Object exists) { throw new System.NotImplementedException(); }
		public static bool operator ==(Object x, Object y) { throw new System.NotImplementedException(); }
		public static bool operator !=(Object x, Object y) { throw new System.NotImplementedException(); }
		public override bool Equals(object other) { throw new System.NotImplementedException(); }
		public static void Destroy(Object obj) { throw new System.NotImplementedException(); }
		public static void Destroy(Object obj, float t) { throw new System.NotImplementedException(); }
		public static void DestroyImmediate(Object obj) { throw new System.NotImplementedException(); }
		public static void DontDestroyOnLoad(Object target) { throw new System.NotImplementedException(); }
		public static T Instantiate<T>(T original) where T : Object { throw new System.NotImplementedException(); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { throw new System.NotImplementedException(); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { throw new System.NotImplementedException(); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { throw new System.NotImplementedException(); }
		public static T FindObjectOfType<T>() where T : Object { throw new System.NotImplementedException(); }
		public static T[] FindObjectsOfType<T>() where T : Object { throw new System.NotImplementedException(); }
	}
}
