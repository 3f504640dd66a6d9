// Stand-in for TextMeshPro: TMP_InputField, a text field that holds what was typed (set by a test) and its select events.
namespace TMPro
{
	public partial class TMP_InputField : Selectable
	{
		string _text = "";
		int _characterLimit;

		public virtual string text
		{
			get => _text;
			set
			{
				_text = value ?? "";
				if (_characterLimit > 0 && _text.Length > _characterLimit) _text = _text.Substring(0, _characterLimit);
			}
		}

		/// <summary>Most characters the field takes; 0 for no limit.</summary>
		public virtual int characterLimit
		{
			get => _characterLimit;
			set
			{
				_characterLimit = value;
				text = _text;
			}
		}

		public virtual UnityEvent<string> onSelect { get; } = new UnityEvent<string>();
		public virtual UnityEvent<string> onDeselect { get; } = new UnityEvent<string>();
	}
}
