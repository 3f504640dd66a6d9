/*
 * Converts Wish.TreeType values to and from bytes at a given offset, always four of them. It also
 * supplies a comparer that matches and hashes values by the same number.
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
        /// TreeType is written as its Int32 value in four bytes, so member numbers form part of the
        /// wire and save format.
        /// </summary>
        public class TreeTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.TreeType>
            where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
        {
            public override int? GetLength()
            {
                return 4;
            }

            public override int Serialize(ref byte[] bytes, int offset, global::Wish.TreeType value)
            {
                return BinaryUtil.WriteInt32(ref bytes, offset, (Int32)value);
            }

            /// <summary>
            /// Reads the four bytes at offset whatever they hold. A number that names no member
            /// still casts and comes back as that raw value, and byteSize stays fixed at 4.
            /// </summary>
            public override global::Wish.TreeType Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
            {
                byteSize = 4;
                return (global::Wish.TreeType)BinaryUtil.ReadInt32(ref bytes, offset);
            }
        }

        public class TreeTypeEqualityComparer : System.Collections.Generic.IEqualityComparer<global::Wish.TreeType>
        {
            public bool Equals(global::Wish.TreeType x, global::Wish.TreeType y) => x == y;
            /// <summary>
            /// The hash is the stored number itself, so values equal under == always hash alike.
            /// </summary>
            public int GetHashCode(global::Wish.TreeType x) => (Int32)x;
        }
    }
}
