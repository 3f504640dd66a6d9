using System;
using UnityEngine;

namespace Wish
{
	/// <summary>
	/// The held item of a player: the player calls the use hooks on input, and other players'
	/// copies replay uses through ReceiveUseEvent.
	/// </summary>
	public class UseItem : MonoBehaviour
	{
		protected Player player;
		private ItemData _useItemData;

		public Player Player => player;
		public virtual bool Using => false;
		public virtual bool HasConsume => false;
		public virtual bool HasConsumeInActionBar => false;

		public virtual void SetPlayer(Player player)
		{
			this.player = player;
		}

		public virtual void SetItemData(ItemData itemData)
		{
			_useItemData = itemData;
		}

		public virtual void Use1() { }

		public virtual void UseDown1() { }

		public virtual void UseUp1() { }

		public virtual void UseDown2() { }

		/// <summary>
		/// Consumes the item in the given inventory slot; only consumables do anything.
		/// </summary>
		public virtual void Consume(int slot) { }

		public virtual void ReceiveUseEvent(Vector2 mousePosition, byte[] meta) { }

		/// <summary>
		/// From the player's drawn position to the cursor, in world units.
		/// </summary>
		public Vector2 GetOffset()
		{
			return player ? GetOffset(player.ExactGraphicsPosition) : GetOffset(transform.position);
		}

		public Vector2 GetOffset(Vector3 position)
		{
			return Utilities.MousePositionFloat() - (Vector2)position;
		}

		/// <summary>
		/// True only when non-empty bytes deserialize to a non-null value; otherwise data is new T().
		/// </summary>
		public static bool DeserializeMeta<T>(byte[] meta, out T data) where T : new() => Decoration.DeserializeMeta(meta, out data);
	}
}
