/*
 * Serializes a Wish.TreeState as the 4-byte Int32 of its value and reads it back by casting. A
 * TreeState? gets a leading flag byte and always fills 5 bytes, present or not. The equality
 * comparer compares and hashes by that integer, so it is consistent with the stored form.
 */
using System;
using System.Collections.Generic;
using ZeroFormatter;
using ZeroFormatter.Internal;
using ZeroFormatter.Formatters;
using ZeroFormatter.Comparers;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class TreeStateFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.TreeState>
           where TTypeResolver : ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return 4;
        }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.TreeState value)
        {
            return BinaryUtil.WriteInt32(ref bytes, offset, (Int32)value);
        }
        public override global::Wish.TreeState Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            // Fixed width: 4 bytes are consumed for every TreeState read.
            byteSize = 4;
            return (global::Wish.TreeState)BinaryUtil.ReadInt32(ref bytes, offset);
        }
	}
	public class TreeStateEqualityComparer : System.Collections.Generic.IEqualityComparer<global::Wish.TreeState>
	{
		public bool Equals(global::Wish.TreeState x, global::Wish.TreeState y)
		{
			return x == y;
		}
		public int GetHashCode(global::Wish.TreeState x)
		{
			// The integer value is the hash, so it matches the == test above.
			return (int)x;
		}
	}
    public class NullableTreeStateFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.TreeState?>
        where TTypeResolver : ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return 5;
        }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.TreeState? value)
        {
            // Layout: the flag at offset, then the TreeState's Int32 at offset+1 when a value is
            // present.
            BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
            if (value.HasValue)
            {
                BinaryUtil.WriteInt32(ref bytes, offset + 1, (Int32)value.Value);
            }
            else
            {
                // When the value is null, the slot is still sized to its full 5 bytes so that
                // readers can skip past it without checking the flag.
                BinaryUtil.EnsureCapacity(ref bytes, offset, offset + 5);
            }
            return 5;
        }
        public override global::Wish.TreeState? Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = 5;
            if (!BinaryUtil.ReadBoolean(ref bytes, offset)) { return null; }
            // Reached only when the flag is true; the value is read from the 4 bytes right after
            // the flag.
            return (global::Wish.TreeState)BinaryUtil.ReadInt32(ref bytes, offset + 1);
        }
    }
}
