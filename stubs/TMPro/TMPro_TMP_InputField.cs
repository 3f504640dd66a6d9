// Stand-in for TextMeshPro: TMP_InputField (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace TMPro
{
	public partial class TMP_InputField : Selectable
	{
		public virtual string text { get; set; }
		public virtual int characterLimit { get; set; }
		public virtual UnityEvent<string> onSelect { get; set; }
		public virtual UnityEvent<string> onDeselect { get; set; }
	}
}
