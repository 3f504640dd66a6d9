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
	public partial class Item
	{
		public const string GOLD_ICON = "";
		public const string TICKET_ICON = "";
		public const string ORB_ICON = "";
		public static float QualitySellPriceMultiplier(ItemQuality quality) { throw new System.NotImplementedException(); }
		public virtual ItemType Type { get; set; }
		public virtual int ID() { throw new System.NotImplementedException(); }
		public virtual void GetToolTip(Tooltip tooltip, int amount, bool shop = false) { throw new System.NotImplementedException(); }
		public virtual void Equip() { throw new System.NotImplementedException(); }
		public virtual void SetupItemIconExtra(Transform extra) { throw new System.NotImplementedException(); }
		public virtual void UpdateItem() { throw new System.NotImplementedException(); }
		public virtual int SellPrice(int amount) { throw new System.NotImplementedException(); }
		public virtual int TicketSellPrice(int amount) { throw new System.NotImplementedException(); }
		public virtual int OrbSellPrice(int amount) { throw new System.NotImplementedException(); }
	}
}
