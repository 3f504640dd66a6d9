/*
 * Gives ZeroFormatter a fixed-size binary form for Wish.MultiplayerPlatform: the plain value is
 * cast to Int32 and stored in 4 bytes. The nullable form puts a boolean flag byte in front, giving
 * 5 bytes whether or not a value is present. The equality comparer uses the same integer for both
 * equality and hashing, so it agrees with the stored form.
 */
using System;
using System.Collections.Generic;
using ZeroFormatter;
using ZeroFormatter.Internal;
using ZeroFormatter.Formatters;
using ZeroFormatter.Comparers;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class MultiplayerPlatformFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.MultiplayerPlatform>
           where TTypeResolver : ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return 4;
        }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.MultiplayerPlatform value)
        {
            return BinaryUtil.WriteInt32(ref bytes, offset, (Int32)value);
        }
        public override global::Wish.MultiplayerPlatform Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            // Always 4 bytes consumed, the same count GetLength advertises.
            byteSize = 4;
            return (global::Wish.MultiplayerPlatform)BinaryUtil.ReadInt32(ref bytes, offset);
        }
	}
	public class MultiplayerPlatformEqualityComparer : System.Collections.Generic.IEqualityComparer<global::Wish.MultiplayerPlatform>
	{
		public bool Equals(global::Wish.MultiplayerPlatform x, global::Wish.MultiplayerPlatform y)
		{
			return x == y;
		}
		public int GetHashCode(global::Wish.MultiplayerPlatform x)
		{
			// The hash is the integer the value is stored as.
			return (int)x;
		}
	}
    public class NullableMultiplayerPlatformFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.MultiplayerPlatform?>
        where TTypeResolver : ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return 5;
        }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.MultiplayerPlatform? value)
        {
            // Layout: flag at offset, then the Int32 at offset+1 when HasValue is true.
            BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
            if (value.HasValue)
            {
                BinaryUtil.WriteInt32(ref bytes, offset + 1, (Int32)value.Value);
            }
            else
            {
                // For null, nothing is written after the flag, but the buffer is still sized for
                // the full 5 bytes so the fixed length holds.
                BinaryUtil.EnsureCapacity(ref bytes, offset, offset + 5);
            }
            return 5;
        }
        public override global::Wish.MultiplayerPlatform? Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = 5;
            if (!BinaryUtil.ReadBoolean(ref bytes, offset)) { return null; }
            // With the flag set, the value is read from the byte right after it, mirroring
            // Serialize.
            return (global::Wish.MultiplayerPlatform)BinaryUtil.ReadInt32(ref bytes, offset + 1);
        }
    }
}
