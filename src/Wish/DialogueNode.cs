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
	public partial class DialogueNode
	{
		public virtual List<string> dialogueText { get; set; }
		public virtual Dictionary<int, Response> responses { get; set; }
		public virtual void ProcessText() { throw new System.NotImplementedException(); }
	}
}
