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
	public partial class MailManager : MonoBehaviour
	{
		public static MailManager Instance { get; set; }
		public virtual void UpdateMailForDay() { throw new System.NotImplementedException(); }
	}
}
