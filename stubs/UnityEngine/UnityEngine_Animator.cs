// Stand-in for the Unity engine: Animator (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Animator : Behaviour
	{
		public virtual RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public virtual void SetInteger(string name, int value) { throw new System.NotImplementedException(); }
		public virtual void SetBool(string name, bool value) { throw new System.NotImplementedException(); }
		public virtual void SetFloat(string name, float value) { throw new System.NotImplementedException(); }
		public virtual void SetTrigger(string name) { throw new System.NotImplementedException(); }
		public virtual void Play(string stateName, int layer, float normalizedTime) { throw new System.NotImplementedException(); }
	}
}
