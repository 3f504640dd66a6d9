// Stand-in for the Unity engine: Graphic (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public partial class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; }
	}
}
