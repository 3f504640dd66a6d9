using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Tilemaps;
using TMPro;

namespace Wish
{
	public partial class ProgressBasedinformation
	{
		public virtual List<Progress> characterProgressToken { get; set; }
		public virtual List<Progress> worldProgressToken { get; set; }
		public virtual Sprite sprite { get; set; }
	}
}
