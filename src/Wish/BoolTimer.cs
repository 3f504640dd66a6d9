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
	public partial class BoolTimer : MonoBehaviour
	{
		public virtual bool Value { get; set; }
		public virtual BoolTimer Constructor(bool startValue) { throw new System.NotImplementedException(); }
		public virtual void UpdateValue(float time) { throw new System.NotImplementedException(); }
		public virtual void UpdateValue(float time, bool value) { throw new System.NotImplementedException(); }
	}
}
