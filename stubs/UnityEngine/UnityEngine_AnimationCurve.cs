// Stand-in for the Unity engine: AnimationCurve (keys joined by straight lines; tangents are not kept).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Keyframe
	{
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
		public float time;
		public float value;
	}

	public partial class AnimationCurve
	{
		private readonly List<Keyframe> _keys = new List<Keyframe>();
		public AnimationCurve(params Keyframe[] keys)
		{
			_keys.AddRange(keys);
			_keys.Sort((a, b) => a.time.CompareTo(b.time));
		}
		public Keyframe[] keys => _keys.ToArray();
		public float Evaluate(float time)
		{
			if (_keys.Count == 0) return 0f;
			if (time <= _keys[0].time) return _keys[0].value;
			for (int i = 1; i < _keys.Count; i++)
			{
				if (time <= _keys[i].time)
				{
					Keyframe a = _keys[i - 1], b = _keys[i];
					// Keys are joined by straight lines here, while Unity's curve follows each
					// key's tangents, so values between keys differ.
					return Mathf.LerpUnclamped(a.value, b.value, b.time > a.time ? (time - a.time) / (b.time - a.time) : 1f);
				}
			}
			return _keys[_keys.Count - 1].value;
		}
	}
}
