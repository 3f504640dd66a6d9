/*
 * Turns QuestRequirementEnum values into fixed-size binary records and back. It has one formatter
 * for plain values, one for nullable values, and a comparer keyed on the enum's integer. A plain
 * record is the value's Int32 in 4 bytes. A nullable record is a presence byte at the offset
 * followed by those 4 bytes, 5 in all. Each formatter's Deserialize reads the layout its Serialize
 * writes.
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
        public class QuestRequirementEnumFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.QuestRequirementEnum>
            where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
        {
            public override int? GetLength()
            {
                return 4;
            }

            public override int Serialize(ref byte[] bytes, int offset, global::Wish.QuestRequirementEnum value)
            {
                // The value is stored as its number, so reordering or renumbering
                // QuestRequirementEnum members changes how existing bytes decode.
                return BinaryUtil.WriteInt32(ref bytes, offset, (Int32)value);
            }

            public override global::Wish.QuestRequirementEnum Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
            {
                byteSize = 4;
                return (QuestRequirementEnum)BinaryUtil.ReadInt32(ref bytes, offset);
            }
        }

        public class QuestRequirementEnumEqualityComparer : System.Collections.Generic.IEqualityComparer<global::Wish.QuestRequirementEnum>
        {
            public bool Equals(global::Wish.QuestRequirementEnum x, global::Wish.QuestRequirementEnum y) => x == y;
            /// <summary>
            /// Equal values share the same integer, so using it as the hash keeps hashing in line
            /// with Equals.
            /// </summary>
            public int GetHashCode(global::Wish.QuestRequirementEnum x) => (Int32)x;
        }

        public class NullableQuestRequirementEnumFormatter<TTypeResolver> : Formatter<TTypeResolver, global::System.Nullable<global::Wish.QuestRequirementEnum>>
            where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
        {
            public override int? GetLength()
            {
                return 5;
            }

            public override int Serialize(ref byte[] bytes, int offset, global::System.Nullable<global::Wish.QuestRequirementEnum> value)
            {
                BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
                if (value.HasValue)
                {
                    BinaryUtil.WriteInt32(ref bytes, offset + 1, (Int32)value.Value);
                }
                else
                {
                    // A null still fills out the record to offset + 5 through EnsureCapacity and
                    // leaves the value bytes unset, so a null written at offset 6 reserves bytes 6
                    // through 10.
                    BinaryUtil.EnsureCapacity(ref bytes, offset, (offset + 5));
                }

                return 5;
            }

            public override global::System.Nullable<global::Wish.QuestRequirementEnum> Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
            {
                byteSize = 5;
                if (BinaryUtil.ReadBoolean(ref bytes, offset) == false)
                {
                    return null;
                }

                // The integer is read from offset + 1, past the flag byte, and cast without
                // checking it against the declared members.
                return (QuestRequirementEnum)BinaryUtil.ReadInt32(ref bytes, offset + 1);
            }
        }

    }
}
