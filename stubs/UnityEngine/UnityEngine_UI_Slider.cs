// Stand-in for the Unity engine: Slider (value kept within min and max; onValueChanged on change).
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public partial class Slider : Selectable
	{
		private float _value;
		public virtual float minValue { get; set; }
		public virtual float maxValue { get; set; } = 1f;
		public virtual bool wholeNumbers { get; set; }
		public virtual UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();
		public virtual float value
		{
			get => _value;
			set
			{
				float v = Mathf.Clamp(value, Mathf.Min(minValue, maxValue), Mathf.Max(minValue, maxValue));
				if (wholeNumbers) v = Mathf.Round(v);
				if (v == _value) return;
				_value = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}
