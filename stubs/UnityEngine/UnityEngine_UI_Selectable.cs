// Stand-in for the Unity engine: Selectable (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public partial class Selectable : UIBehaviour
	{
		public virtual bool interactable { get; set; }
		public virtual ColorBlock colors { get; set; }
	}
}
