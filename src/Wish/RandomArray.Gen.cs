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
	public partial class RandomArray
	{
		public virtual int Length { get; set; }
		public virtual ItemData RandomItem() { throw new System.NotImplementedException(); }
		public virtual ItemData RandomItem(out int amount) { throw new System.NotImplementedException(); }
	}
}
