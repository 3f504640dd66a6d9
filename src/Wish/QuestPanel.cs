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
	public partial class QuestPanel : MonoBehaviour
	{
		public virtual TextMeshProUGUI questNameTMP { get; set; }
		public virtual TextMeshProUGUI questDescription { get; set; }
		public virtual TextMeshProUGUI questProgress { get; set; }
		public virtual TextMeshProUGUI npcName { get; set; }
		public virtual GameObject npcPortrait { get; set; }
		public virtual Image npcImage { get; set; }
		public virtual UnityEngine.UI.Button abandonButton { get; set; }
		public virtual UnityEngine.UI.Button trackingButton { get; set; }
		public virtual void SetTracking(bool tracking) { throw new System.NotImplementedException(); }
	}
}
