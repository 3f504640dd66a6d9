// Stand-in for the Unity engine: Material (properties by name, kept and read back; "_Color" is white at first).
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Material : Object
	{
		private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color> { ["_Color"] = Color.white };
		private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
		private readonly Dictionary<string, Vector2> _scales = new Dictionary<string, Vector2>();
		public Material() { }
		public Material(Material source)
		{
			if (source == null) return;
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			_colors = new Dictionary<string, Color>(source._colors);
			_floats = new Dictionary<string, float>(source._floats);
			_scales = new Dictionary<string, Vector2>(source._scales);
		}
		public virtual Shader shader { get; set; }
		public virtual Texture mainTexture { get; set; }
		public virtual Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public virtual void SetColor(string name, Color value) { _colors[name] = value; }
		public virtual Color GetColor(string name) { return _colors.TryGetValue(name, out Color c) ? c : default; }
		public virtual void SetFloat(string name, float value) { _floats[name] = value; }
		public virtual float GetFloat(string name) { return _floats.TryGetValue(name, out float f) ? f : 0f; }
		public virtual void SetTextureScale(string name, Vector2 value) { _scales[name] = value; }
		public virtual Vector2 GetTextureScale(string name) { return _scales.TryGetValue(name, out Vector2 v) ? v : Vector2.one; }
		/// <summary>
		/// True only for names set on this material or for "_Color", whereas Unity answers from the
		/// properties the shader declares, whatever has been set.
		/// </summary>
		public virtual bool HasProperty(string name) { return _colors.ContainsKey(name) || _floats.ContainsKey(name) || _scales.ContainsKey(name); }
	}
}
