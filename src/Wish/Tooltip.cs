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
	public partial class Tooltip : MonoBehaviour
	{
		public static Tooltip Instance { get; set; }
		public virtual float Size { get; set; }
		public virtual void SetText(string title, string description) { throw new System.NotImplementedException(); }
	}
}
