using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Tilemaps;
using TMPro;
using UnityEngine.UI;

namespace Wish
{
	public partial class HealthDecoration : Decoration
	{
		public virtual float health { get; set; }
		public virtual float _currentHealth { get; set; }
		public virtual Slider _healthSlider { get; set; }
		public virtual AudioClip deathSound { get; set; }
		public virtual void Die() { throw new System.NotImplementedException(); }
	}
}
