/*
 * Writes and reads Wish.BulletinBoardType for ZeroFormatter as a plain 4-byte Int32, and supplies
 * an equality comparer plus a 5-byte formatter for the nullable type. In that formatter byte 0
 * holds the HasValue flag and bytes 1 to 4 hold the Int32; null still occupies all five, so the
 * size never varies.
 */
#pragma warning disable 219
#pragma warning disable 168

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class BulletinBoardTypeFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Wish.BulletinBoardType>
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        public override int? GetLength()
        {
            // A constant 4 matches the single Int32 written and read below.
            return 4;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::Wish.BulletinBoardType value)
        {
            // Casting to int stores the enum's numeric value; the return value is the number of
            // bytes WriteInt32 wrote.
            return ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset, (int)value);
        }

        public override global::Wish.BulletinBoardType Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = 4;
            // No range check is made, so an undefined number comes back as an unnamed enum value.
            return (global::Wish.BulletinBoardType)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset);
        }
    }

    public class BulletinBoardTypeEqualityComparer : global::System.Collections.Generic.IEqualityComparer<global::Wish.BulletinBoardType>
    {
        public bool Equals(global::Wish.BulletinBoardType x, global::Wish.BulletinBoardType y)
        {
            return x == y;
        }

        public int GetHashCode(global::Wish.BulletinBoardType x)
        {
            // The numeric value is the hash, so values that compare equal hash equally.
            return (int) x;
        }
    }

    public class NullableBulletinBoardTypeFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::System.Nullable<global::Wish.BulletinBoardType>>
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return 5;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::System.Nullable<global::Wish.BulletinBoardType> value)
        {
            ZeroFormatter.Internal.BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
            
            // Equivalent to value.HasValue for a Nullable.
            if (value != null)
            {
                ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset + 1, (int)value.Value);
            }
            else
            {
                // Null writes no value bytes but still grows the buffer to offset + 5, so the slot
                // keeps its fixed width.
                ZeroFormatter.Internal.BinaryUtil.EnsureCapacity(ref bytes, offset, offset + 5);
            }
            
            return 5;
        }

        public override global::System.Nullable<global::Wish.BulletinBoardType> Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            // Reports 5 in both branches, matching Serialize for null and non-null.
            byteSize = 5;
            if (!ZeroFormatter.Internal.BinaryUtil.ReadBoolean(ref bytes, offset)) {
                return null;
            }
            return new global::System.Nullable<global::Wish.BulletinBoardType>((global::Wish.BulletinBoardType)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset + 1));
        }
    }
}
