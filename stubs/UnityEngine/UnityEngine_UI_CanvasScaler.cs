// Stand-in for the Unity engine: CanvasScaler (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public partial class CanvasScaler : UIBehaviour
	{
		public virtual float scaleFactor { get; set; }
	}
}
