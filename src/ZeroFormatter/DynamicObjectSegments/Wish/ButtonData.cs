/*
 * Stores a pair of key bindings as a ZeroFormatter object segment, with keyCode in slot 0 and
 * secondKeyCode in slot 1. The formatter writes a 16-byte header for two slots, writes each key
 * through the resolver's KeyCode formatter, and closes the segment with last index 1; null is
 * stored as a length of -1. Deserialize wraps the stored bytes in ButtonDataObjectSegment.
 */
using System;
using ZeroFormatter;
using ZeroFormatter.Formatters;
using ZeroFormatter.Internal;
using ZeroFormatter.Segments;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
	public class ButtonDataFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.ButtonData>
		where TTypeResolver : ITypeResolver, new()
	{
		public override int? GetLength()
		{
			return null;
		}

		public override int Serialize(ref byte[] bytes, int offset, global::Wish.ButtonData value)
		{
			var objSegment = value as IZeroFormatterSegment;
			if (objSegment != null)
			{
				return objSegment.Serialize(ref bytes, offset);
			}

			if (value == null)
			{
				BinaryUtil.WriteInt32(ref bytes, offset, -1);
				return 4;
			}
			var startOffset = offset;
			// Two slots give a 16-byte header, so keyCode starts at startOffset + 16.
			offset += 8 + (4 * 2); // byteSize + lastIndex + index offsets

			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, global::UnityEngine.KeyCode>(ref bytes, startOffset, offset, 0, value.keyCode);
			offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, global::UnityEngine.KeyCode>(ref bytes, startOffset, offset, 1, value.secondKeyCode);
			return ObjectSegmentHelper.WriteSize(ref bytes, startOffset, offset, 1);
		}

		public override global::Wish.ButtonData Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
		{
			byteSize = BinaryUtil.ReadInt32(ref bytes, offset);
			if (byteSize == -1)
			{
				byteSize = 4;
				return null;
			}

			// The tracker is handed to the segment together with exactly byteSize bytes.
			return new ButtonDataObjectSegment<TTypeResolver>(tracker, new ArraySegment<byte>(bytes, offset, byteSize));
		}
	}
}

namespace Wish
{
	[ZeroFormattable]
	[Serializable]
	public class ButtonData
	{
		/// <summary>
		/// Index numbers must match the slot numbers passed in Serialize.
		/// </summary>
		[Index(00)]
		public virtual UnityEngine.KeyCode keyCode { get; set; }

		[Index(01)]
		public virtual UnityEngine.KeyCode secondKeyCode { get; set; }
	}
}
