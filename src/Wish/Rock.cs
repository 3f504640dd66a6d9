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
	public partial class Rock : MonoBehaviour
	{
		public Action onRockBreak;
		public virtual Vector2Int GetPosition() { throw new System.NotImplementedException(); }
		public virtual void Hit(float power, float breakingPower, bool crit, bool a, bool b, float c, bool d) { throw new System.NotImplementedException(); }
	}
}
