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
	public partial class SkillNode : MonoBehaviour
	{
		public static Action<int, bool> onSetSkillNode;
		public virtual ProfessionType profession { get; set; }
		public virtual string nodeName { get; set; }
		public virtual bool active { get; set; }
		public virtual bool multiplayer { get; set; }
		public virtual void SetActive(bool active, bool fromNetwork) { throw new System.NotImplementedException(); }
	}
}
