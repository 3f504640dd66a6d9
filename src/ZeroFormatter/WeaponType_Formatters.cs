/*
 * Converts Wish.WeaponType values, plain or nullable, to and from bytes at a given offset. The
 * plain form is the number alone. The nullable form prefixes a one-byte has-value flag and always
 * spans five bytes, null included. Each formatter's size is known ahead through GetLength, and the
 * comparer treats values as equal and hashes them by the same number.
 */
using System;
using System.Collections.Generic;
using ZeroFormatter;
using ZeroFormatter.Formatters;
using ZeroFormatter.Internal;

namespace ZeroFormatter
{
    namespace DynamicObjectSegments.Wish
    {
        /// <summary>
        /// WeaponType is written as its Int32 value in four bytes, so member numbers form part of the
        /// wire and save format.
        /// </summary>
        public class WeaponTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.WeaponType>
            where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
        {
            public override int? GetLength()
            {
                return 4;
            }

            public override int Serialize(ref byte[] bytes, int offset, global::Wish.WeaponType value)
            {
                return BinaryUtil.WriteInt32(ref bytes, offset, (Int32)value);
            }

            /// <summary>
            /// The four bytes at offset are read and cast with no check, so a number naming no
            /// member comes back as that raw value.
            /// </summary>
            public override global::Wish.WeaponType Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
            {
                byteSize = 4;
                return (global::Wish.WeaponType)BinaryUtil.ReadInt32(ref bytes, offset);
            }
        }

        public class WeaponTypeEqualityComparer : System.Collections.Generic.IEqualityComparer<global::Wish.WeaponType>
        {
            public bool Equals(global::Wish.WeaponType x, global::Wish.WeaponType y) => x == y;
            /// <summary>
            /// Hashing by the stored number keeps values equal under == on the same hash.
            /// </summary>
            public int GetHashCode(global::Wish.WeaponType x) => (Int32)x;
        }

        public class NullableWeaponTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::System.Nullable<global::Wish.WeaponType>>
            where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
        {
            public override int? GetLength()
            {
                return 5;
            }

            /// <summary>
            /// Example: a value written at offset 4 has its flag in byte 4 and its number in bytes
            /// 5 to 8, and 5 is returned.
            /// </summary>
            public override int Serialize(ref byte[] bytes, int offset, global::System.Nullable<global::Wish.WeaponType> value)
            {
                BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
                if (value.HasValue)
                {
                    BinaryUtil.WriteInt32(ref bytes, offset + 1, (Int32)value.Value);
                }
                else
                {
                    // For null only space is reserved, so the slot stays five bytes long and the
                    // following data starts at the same place as after a real value.
                    BinaryUtil.EnsureCapacity(ref bytes, offset, (offset + 5));
                }

                return 5;
            }

            public override global::System.Nullable<global::Wish.WeaponType> Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
            {
                byteSize = 5;
                // When the flag is false, null is returned without touching the number, though
                // byteSize still counts five bytes.
                if (BinaryUtil.ReadBoolean(ref bytes, offset) == false)
                {
                    return null;
                }

                return (global::Wish.WeaponType)BinaryUtil.ReadInt32(ref bytes, offset + 1);
            }
        }
    }
}
