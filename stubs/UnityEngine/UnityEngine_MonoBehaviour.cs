// Stand-in for the Unity engine: MonoBehaviour (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class MonoBehaviour : Behaviour
	{
		public virtual Coroutine StartCoroutine(IEnumerator routine) { throw new System.NotImplementedException(); }
		public virtual void StopCoroutine(Coroutine routine) { throw new System.NotImplementedException(); }
		public virtual void StopAllCoroutines() { throw new System.NotImplementedException(); }
		public virtual void Invoke(string methodName, float time) { throw new System.NotImplementedException(); }
		public static void print(object message) { throw new System.NotImplementedException(); }
	}
}
