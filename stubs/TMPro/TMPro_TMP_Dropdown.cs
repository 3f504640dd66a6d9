// Stand-in for TextMeshPro: TMP_Dropdown, a list of options with the selected index.
using System.Collections.Generic;

namespace TMPro
{
	public partial class TMP_Dropdown : Selectable
	{
		public class OptionData
		{
			public string text;
		}

		int _value;

		public List<OptionData> options { get; } = new List<OptionData>();

		/// <summary>The selected index, kept within the options.</summary>
		public virtual int value
		{
			get => _value;
			set => _value = options.Count == 0 ? 0 : System.Math.Clamp(value, 0, options.Count - 1);
		}

		public virtual void ClearOptions()
		{
			options.Clear();
			_value = 0;
		}

		public virtual void AddOptions(List<string> options)
		{
			foreach (string option in options) this.options.Add(new OptionData { text = option });
		}

		/// <summary>Redraws the caption: nothing is drawn here.</summary>
		public virtual void RefreshShownValue() { }
	}
}
