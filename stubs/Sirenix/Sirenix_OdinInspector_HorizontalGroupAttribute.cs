// Stand-in for Odin Inspector (Sirenix): HorizontalGroupAttribute: the members the game uses.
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
