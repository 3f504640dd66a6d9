// Stand-in for the Unity engine: Material (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Material : Object
	{
		public Material(Material source) { }
		public virtual Shader shader { get; set; }
		public virtual Texture mainTexture { get; set; }
		public virtual Color color { get; set; }
		public virtual void SetColor(string name, Color value) { throw new System.NotImplementedException(); }
		public virtual void SetFloat(string name, float value) { throw new System.NotImplementedException(); }
		public virtual void SetTextureScale(string name, Vector2 value) { throw new System.NotImplementedException(); }
		public virtual Color GetColor(string name) { throw new System.NotImplementedException(); }
		public virtual bool HasProperty(string name) { throw new System.NotImplementedException(); }
	}
}
