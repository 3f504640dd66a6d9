// Stand-in for Odin Inspector (Sirenix): HorizontalGroupAttribute (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sirenix.OdinInspector
{
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public partial class HorizontalGroupAttribute : Attribute
	{
		public HorizontalGroupAttribute(string group) { }
		public float Width;
		public float LabelWidth;
		public float MarginLeft;
		public float MarginRight;
		public virtual float Order { get; set; }
	}
}
