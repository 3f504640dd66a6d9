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
	public partial class ClothingLayerInfo
	{
		public virtual ClothingLayer clothingLayer { get; set; }
		public virtual Sprite[] sprites { get; set; }
	}
}
