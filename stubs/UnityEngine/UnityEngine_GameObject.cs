// Stand-in for the Unity engine: GameObject (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		public GameObject() { }
		public GameObject(string name) { }
		public Transform transform { get; set; }
		public GameObject gameObject { get; set; }
		public bool activeInHierarchy { get; set; }
		public string tag { get; set; }
		public int layer { get; set; }
		public Scene scene { get; set; }
		public void SetActive(bool value) { throw new System.NotImplementedException(); }
		public static GameObject Find(string name) { throw new System.NotImplementedException(); }
		public T GetComponent<T>() { throw new System.NotImplementedException(); }
		public T GetComponentInChildren<T>() { throw new System.NotImplementedException(); }
		public T[] GetComponentsInChildren<T>() { throw new System.NotImplementedException(); }
		public T AddComponent<T>() where T : Component { throw new System.NotImplementedException(); }
	}
}
