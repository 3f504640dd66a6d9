// Stand-in for Odin Inspector (Sirenix): ListDrawerSettingsAttribute: the members the game uses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sirenix.OdinInspector
{
	public partial class ListDrawerSettingsAttribute : Attribute
	{
		public virtual bool ShowPaging { get; set; }
		public virtual int NumberOfItemsPerPage { get; set; }
		public virtual string OnTitleBarGUI { get; set; }
		public virtual bool Expanded { get; set; }
	}
}
