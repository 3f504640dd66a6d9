// Stand-in for the Unity engine: Toggle (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public partial class Toggle : Selectable
	{
		public virtual bool isOn { get; set; }
		public virtual UnityEvent<bool> onValueChanged { get; set; }
		public virtual void SetIsOnWithoutNotify(bool value) { throw new System.NotImplementedException(); }
	}
}
