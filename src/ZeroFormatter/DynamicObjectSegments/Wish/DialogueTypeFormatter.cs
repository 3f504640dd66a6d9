/*
 * Stores a Wish.DialogueType for ZeroFormatter as its Int32 value in a fixed 4-byte slot. A
 * DialogueType? takes a fixed 5-byte slot: one has-value flag byte followed by those 4 bytes. The
 * comparer lets hashed collections compare and hash the enum by that same integer without boxing.
 */
using System;
using System.Collections.Generic;
using ZeroFormatter;
using ZeroFormatter.Internal;
using ZeroFormatter.Formatters;
using ZeroFormatter.Comparers;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class DialogueTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.DialogueType>
           where TTypeResolver : ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return 4;
        }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.DialogueType value)
        {
            return BinaryUtil.WriteInt32(ref bytes, offset, (Int32)value);
        }
        public override global::Wish.DialogueType Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            // The width is fixed, so the caller always advances 4 bytes whatever value was read,
            // matching GetLength.
            byteSize = 4;
            return (global::Wish.DialogueType)BinaryUtil.ReadInt32(ref bytes, offset);
        }
	}
	public class DialogueTypeEqualityComparer : System.Collections.Generic.IEqualityComparer<global::Wish.DialogueType>
	{
		public bool Equals(global::Wish.DialogueType x, global::Wish.DialogueType y)
		{
			return x == y;
		}
		public int GetHashCode(global::Wish.DialogueType x)
		{
			// Equal values always hash alike because both results come from the same underlying
			// integer.
			return (int)x;
		}
	}
    public class NullableDialogueTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.DialogueType?>
        where TTypeResolver : ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return 5;
        }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.DialogueType? value)
        {
            // The byte at offset is the flag; a present value's integer follows at offset+1,
            // filling offset through offset+4.
            BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
            if (value.HasValue)
            {
                BinaryUtil.WriteInt32(ref bytes, offset + 1, (Int32)value.Value);
            }
            else
            {
                // A null value writes only the flag but still makes room for the whole slot, so
                // both branches return 5.
                BinaryUtil.EnsureCapacity(ref bytes, offset, offset + 5);
            }
            return 5;
        }
        public override global::Wish.DialogueType? Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = 5;
            if (!BinaryUtil.ReadBoolean(ref bytes, offset)) { return null; }
            return (global::Wish.DialogueType)BinaryUtil.ReadInt32(ref bytes, offset + 1);
        }
    }
}
