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
	public partial class PermanentFoodStat
	{
		public virtual StatType stat { get; set; }
		public virtual StatIncrease increase { get; set; }
	}
}
