// Stand-in for the Unity engine: CanvasGroup (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class CanvasGroup : Behaviour
	{
		public virtual float alpha { get; set; }
		public virtual bool blocksRaycasts { get; set; }
		public virtual bool interactable { get; set; }
	}
}
