// Stand-in for TextMeshPro: TMP_Dropdown (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace TMPro
{
	public partial class TMP_Dropdown : Selectable
	{
		public virtual int value { get; set; }
		public virtual void ClearOptions() { throw new System.NotImplementedException(); }
		public virtual void AddOptions(List<string> options) { throw new System.NotImplementedException(); }
		public virtual void RefreshShownValue() { throw new System.NotImplementedException(); }
	}
}
