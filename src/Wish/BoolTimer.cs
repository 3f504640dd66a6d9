using UnityEngine;

namespace Wish
{
	/// <summary>
	/// A bool that takes another value for a time and then goes back to its resting value.
	/// </summary>
	public class BoolTimer : MonoBehaviour
	{
		private bool _restingValue;
		private bool _timedValue;
		private float _until = float.MinValue;

		public bool Value => Time.time < _until ? _timedValue : _restingValue;

		public BoolTimer Constructor(bool startValue)
		{
			_restingValue = startValue;
			_until = float.MinValue;
			return this;
		}

		// Flips the resting value for the given time.
		public void UpdateValue(float time)
		{
			UpdateValue(time, !_restingValue);
		}

		public void UpdateValue(float time, bool value)
		{
			_timedValue = value;
			_until = Time.time + time;
		}
	}
}
