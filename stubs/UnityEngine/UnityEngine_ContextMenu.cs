// Stand-in for the Unity engine: ContextMenu, the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { }
	}
}
