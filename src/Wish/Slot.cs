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
	public partial class Slot : MonoBehaviour
	{
		public virtual Inventory inventory { get; set; }
		public virtual int slotNumber { get; set; }
		public virtual int GetAddAmount(int amount, int amountToAdd) { throw new System.NotImplementedException(); }
		public virtual bool CanSwapIcons(ItemIcon droppedItem) { throw new System.NotImplementedException(); }
	}
}
