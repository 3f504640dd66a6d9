// Stand-in for the Unity engine: Animator (keeps its parameters and the state last played; animates nothing).
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Animator : Behaviour
	{
		private readonly Dictionary<string, int> _ints = new Dictionary<string, int>();
		private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
		private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
		public virtual RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public virtual float speed { get; set; } = 1f;
		internal string PlayedState { get; private set; }
		internal float PlayedTime { get; private set; }
		public virtual void SetInteger(string name, int value) { _ints[name] = value; }
		public virtual int GetInteger(string name) { return _ints.TryGetValue(name, out int v) ? v : 0; }
		public virtual void SetBool(string name, bool value) { _bools[name] = value; }
		public virtual bool GetBool(string name) { return _bools.TryGetValue(name, out bool v) && v; }
		public virtual void SetFloat(string name, float value) { _floats[name] = value; }
		public virtual float GetFloat(string name) { return _floats.TryGetValue(name, out float v) ? v : 0f; }
		public virtual void SetTrigger(string name) { _bools[name] = true; }
		public virtual void ResetTrigger(string name) { _bools[name] = false; }
		public virtual void Play(string stateName, int layer, float normalizedTime)
		{
			// Only records the state and time, while Unity's Animator actually plays that state.
			PlayedState = stateName;
			PlayedTime = normalizedTime;
		}
	}
}
