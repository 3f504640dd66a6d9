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
	public partial class Portal : MonoBehaviour
	{
		public virtual Vector2Int location { get; set; }
	}
}
