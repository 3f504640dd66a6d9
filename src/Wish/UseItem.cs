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
	public partial class UseItem : MonoBehaviour
	{
		public virtual Player player { get; set; }
		public virtual Player Player { get; set; }
		public virtual bool Using { get; set; }
		public virtual bool HasConsume { get; set; }
		public virtual bool HasConsumeInActionBar { get; set; }
		public virtual void SetPlayer(Player player) { throw new System.NotImplementedException(); }
		public virtual void SetItemData(ItemData itemData) { throw new System.NotImplementedException(); }
		public virtual void Use1() { throw new System.NotImplementedException(); }
		public virtual void UseDown1() { throw new System.NotImplementedException(); }
		public virtual void UseUp1() { throw new System.NotImplementedException(); }
		public virtual void UseDown2() { throw new System.NotImplementedException(); }
		public virtual void Consume(int slot) { throw new System.NotImplementedException(); }
		public virtual void ReceiveUseEvent(Vector2 mousePosition, byte[] meta) { throw new System.NotImplementedException(); }
		public virtual Vector2 GetOffset() { throw new System.NotImplementedException(); }
		public virtual Vector2 GetOffset(Vector3 position) { throw new System.NotImplementedException(); }
		public static bool DeserializeMeta<T>(byte[] meta, out T data) { throw new System.NotImplementedException(); }
	}
}
