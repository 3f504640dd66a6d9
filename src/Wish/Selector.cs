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
	public partial class Selector : MonoBehaviour
	{
		public virtual void DisableSelector() { throw new System.NotImplementedException(); }
		public virtual void SetSelectionOnImage(RectTransform image) { throw new System.NotImplementedException(); }
	}
}
