/*
 * Encodes Wish.GoldType for ZeroFormatter as a fixed 4-byte Int32, with an equality comparer and a
 * nullable formatter. The nullable form puts a HasValue byte first and the Int32 after it,
 * reserving all 5 bytes even when the value is null.
 */
#pragma warning disable 219
#pragma warning disable 168

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class GoldTypeFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Wish.GoldType>
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        public override int? GetLength()
        {
            // Fixed at 4 bytes, the size of the Int32 used for the enum.
            return 4;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::Wish.GoldType value)
        {
            // Stores the enum's number; the returned count comes from WriteInt32.
            return ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset, (int)value);
        }

        public override global::Wish.GoldType Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = 4;
            // Numbers with no named member are returned as-is after the cast.
            return (global::Wish.GoldType)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset);
        }
    }

    public class GoldTypeEqualityComparer : global::System.Collections.Generic.IEqualityComparer<global::Wish.GoldType>
    {
        public bool Equals(global::Wish.GoldType x, global::Wish.GoldType y)
        {
            return x == y;
        }

        public int GetHashCode(global::Wish.GoldType x)
        {
            // Uses the enum's number as its hash, consistent with Equals.
            return (int) x;
        }
    }

    public class NullableGoldTypeFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::System.Nullable<global::Wish.GoldType>>
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return 5;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::System.Nullable<global::Wish.GoldType> value)
        {
            ZeroFormatter.Internal.BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
            
            // The same test as value.HasValue.
            if (value != null)
            {
                ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset + 1, (int)value.Value);
            }
            else
            {
                // For null only the capacity up to offset + 5 is ensured; the value bytes are left
                // unwritten.
                ZeroFormatter.Internal.BinaryUtil.EnsureCapacity(ref bytes, offset, offset + 5);
            }
            
            return 5;
        }

        public override global::System.Nullable<global::Wish.GoldType> Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            // Always 5, whether or not a value follows the flag.
            byteSize = 5;
            if (!ZeroFormatter.Internal.BinaryUtil.ReadBoolean(ref bytes, offset)) {
                return null;
            }
            return new global::System.Nullable<global::Wish.GoldType>((global::Wish.GoldType)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset + 1));
        }
    }
}
