/*
 * Stores the TextSizer.Mode axis choice as the Int32 of its value (0 None, 1 Horizontal, 2
 * Vertical, 3 Both) in a fixed 4-byte slot. A Mode? is stored as a flag byte followed by that
 * Int32, for 5 bytes either way. The comparer compares and hashes by the same integer. The stored
 * 3 for Both is the same bit union that TextSizer masks with.
 */
using System;
using System.Collections.Generic;
using ZeroFormatter;
using ZeroFormatter.Internal;
using ZeroFormatter.Formatters;
using ZeroFormatter.Comparers;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class TextSizer_ModeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.TextSizer.Mode>
           where TTypeResolver : ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return 4;
        }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.TextSizer.Mode value)
        {
            return BinaryUtil.WriteInt32(ref bytes, offset, (Int32)value);
        }
        public override global::Wish.TextSizer.Mode Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            // Every Mode uses exactly 4 bytes, matching GetLength.
            byteSize = 4;
            return (global::Wish.TextSizer.Mode)BinaryUtil.ReadInt32(ref bytes, offset);
        }
    }

    public class TextSizer_ModeEqualityComparer : System.Collections.Generic.IEqualityComparer<global::Wish.TextSizer.Mode>
    {
        public bool Equals(global::Wish.TextSizer.Mode x, global::Wish.TextSizer.Mode y)
        {
            return x == y;
        }
        public int GetHashCode(global::Wish.TextSizer.Mode x)
        {
            // The hash is the enum's integer, from 0 to 3 for the declared members.
            return (int)x;
        }
    }

    public class NullableTextSizer_ModeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.TextSizer.Mode?>
        where TTypeResolver : ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return 5;
        }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.TextSizer.Mode? value)
        {
            // The flag sits at offset; when HasValue is true, the Mode's integer is written at
            // offset+1.
            BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
            if (value.HasValue)
            {
                BinaryUtil.WriteInt32(ref bytes, offset + 1, (Int32)value.Value);
            }
            else
            {
                // A null Mode still reserves the full 5 bytes, so the slot width stays fixed.
                BinaryUtil.EnsureCapacity(ref bytes, offset, offset + 5);
            }
            return 5;
        }
        public override global::Wish.TextSizer.Mode? Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = 5;
            // A false flag yields null; otherwise the integer after the flag is cast back to Mode.
            if (!BinaryUtil.ReadBoolean(ref bytes, offset)) { return null; }
            return (global::Wish.TextSizer.Mode)BinaryUtil.ReadInt32(ref bytes, offset + 1);
        }
    }
}
