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
	public static partial class ItemDatabase
	{
		public static ItemData[] items { get; set; }
		public static Dictionary<string, int> ids { get; set; }
		public static bool constructed { get; set; }
		public static void ConstructDatabase() { throw new System.NotImplementedException(); }
		public static bool ValidID(int id) { throw new System.NotImplementedException(); }
		public static ItemData GetItemData(int id) { throw new System.NotImplementedException(); }
		public static ItemData GetItemData(Item item) { throw new System.NotImplementedException(); }
		public static T GetItemData<T>(int id) where T : ItemData { throw new System.NotImplementedException(); }
		public static T GetItemData<T>(Item item) where T : ItemData { throw new System.NotImplementedException(); }
	}
}
