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
	public partial class MineGenerator2 : MonoBehaviour
	{
		public static MineGenerator2 Instance { get; set; }
		public virtual int tier { get; set; }
		public static void RemoveTempUnlocks() { throw new System.NotImplementedException(); }
	}
}
