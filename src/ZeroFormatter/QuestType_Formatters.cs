/*
 * Supplies the binary encoding of QuestType in three parts. Plain values are a 4-byte Int32
 * holding the value's number. Nullable values are a 5-byte record with a leading presence flag. An
 * equality comparer works over that number. Sizes are fixed, 4 bytes for the plain record and 5
 * for the nullable one, as GetLength and each Deserialize's byteSize state.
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
        public class QuestTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.QuestType>
            where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
        {
            public override int? GetLength()
            {
                return 4;
            }

            public override int Serialize(ref byte[] bytes, int offset, global::Wish.QuestType value)
            {
                return BinaryUtil.WriteInt32(ref bytes, offset, (Int32)value);
            }

            public override global::Wish.QuestType Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
            {
                byteSize = 4;
                // Reading begins right at offset, since the plain record has no flag byte.
                return (QuestType)BinaryUtil.ReadInt32(ref bytes, offset);
            }
        }

        public class QuestTypeEqualityComparer : System.Collections.Generic.IEqualityComparer<global::Wish.QuestType>
        {
            public bool Equals(global::Wish.QuestType x, global::Wish.QuestType y) => x == y;
            public int GetHashCode(global::Wish.QuestType x) => (Int32)x;
        }

        public class NullableQuestTypeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::System.Nullable<global::Wish.QuestType>>
            where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
        {
            public override int? GetLength()
            {
                return 5;
            }

            public override int Serialize(ref byte[] bytes, int offset, global::System.Nullable<global::Wish.QuestType> value)
            {
                // The flag is written first in both branches; without it a null record's first
                // byte would be left unset and could not be told apart from a present value.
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

            public override global::System.Nullable<global::Wish.QuestType> Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
            {
                byteSize = 5;
                // After a true flag at offset 0, a stored QuestType of 9 comes back from bytes 1
                // to 4 as 9; a false flag returns null instead.
                if (BinaryUtil.ReadBoolean(ref bytes, offset) == false)
                {
                    return null;
                }

                return (QuestType)BinaryUtil.ReadInt32(ref bytes, offset + 1);
            }
        }

    }
}
