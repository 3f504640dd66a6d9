/*
 * Turns AnimationState values into bytes and back, in a plain form and a nullable form, and
 * supplies an equality comparer keyed on the enum's integer. Each Serialize has a matching
 * Deserialize that reads the same layout back from the same offset. Both sides rely on fixed
 * sizes: 4 bytes for the plain form, and 5 for the nullable one (a flag byte, then the Int32).
 */
using System;
using System.Collections.Generic;
using Wish;
using ZeroFormatter;
using ZeroFormatter.Formatters;
using ZeroFormatter.Internal;

namespace ZeroFormatter
{
    namespace DynamicObjectSegments.Wish
    {
        public class AnimationStateFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.AnimationState>
            where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
        {
            public override int? GetLength()
            {
                return 4;
            }

            public override int Serialize(ref byte[] bytes, int offset, global::Wish.AnimationState value)
            {
                return BinaryUtil.WriteInt32(ref bytes, offset, (Int32)value);
            }

            public override global::Wish.AnimationState Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
            {
                byteSize = 4;
                return (AnimationState)BinaryUtil.ReadInt32(ref bytes, offset);
            }
        }

        public class AnimationStateEqualityComparer : System.Collections.Generic.IEqualityComparer<global::Wish.AnimationState>
        {
            public bool Equals(global::Wish.AnimationState x, global::Wish.AnimationState y) => x == y;
            /// <summary>
            /// The hash is the enum's numeric value itself, so two equal AnimationState values give
            /// the same hash, as Equals requires.
            /// </summary>
            public int GetHashCode(global::Wish.AnimationState x) => (Int32)x;
        }

        public class NullableAnimationStateFormatter<TTypeResolver> : Formatter<TTypeResolver, global::System.Nullable<global::Wish.AnimationState>>
            where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
        {
            public override int? GetLength()
            {
                return 5;
            }

            public override int Serialize(ref byte[] bytes, int offset, global::System.Nullable<global::Wish.AnimationState> value)
            {
                // Layout example: a value of 2 at offset 0 writes a true flag at byte 0 and the
                // Int32 2 at bytes 1 through 4, and Serialize reports 5.
                BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
                if (value.HasValue)
                {
                    BinaryUtil.WriteInt32(ref bytes, offset + 1, (Int32)value.Value);
                }
                else
                {
                    BinaryUtil.EnsureCapacity(ref bytes, offset, (offset + 5));
                }

                return 5;
            }

            public override global::System.Nullable<global::Wish.AnimationState> Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
            {
                byteSize = 5;
                // A false flag means null and the four value bytes after it are not read, but
                // byteSize is still 5 so the reader moves past them.
                if (BinaryUtil.ReadBoolean(ref bytes, offset) == false)
                {
                    return null;
                }

                return (AnimationState)BinaryUtil.ReadInt32(ref bytes, offset + 1);
            }
        }

    }
}
