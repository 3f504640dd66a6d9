/*
 * Serializes the Wish.AnimalEventType enum for ZeroFormatter as a fixed 4-byte Int32, with a
 * matching equality comparer and a formatter for its nullable form. The nullable layout is a
 * one-byte HasValue flag at offset followed by the Int32 at offset + 1. The space is reserved even
 * for null, so every value takes exactly 5 bytes and readers can step over it by GetLength alone.
 */
#pragma warning disable 219
#pragma warning disable 168

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class AnimalEventTypeFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Wish.AnimalEventType>
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        public override int? GetLength()
        {
            // Reports a fixed size of 4 bytes, the width of the Int32 that Serialize writes.
            return 4;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::Wish.AnimalEventType value)
        {
            // The enum is stored as its Int32 value, and the byte count returned by WriteInt32 is
            // passed back to the caller.
            return ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset, (int)value);
        }

        public override global::Wish.AnimalEventType Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = 4;
            // Any stored Int32 is cast back, including values with no named member.
            return (global::Wish.AnimalEventType)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset);
        }
    }

    public class AnimalEventTypeEqualityComparer : global::System.Collections.Generic.IEqualityComparer<global::Wish.AnimalEventType>
    {
        public bool Equals(global::Wish.AnimalEventType x, global::Wish.AnimalEventType y)
        {
            return x == y;
        }

        public int GetHashCode(global::Wish.AnimalEventType x)
        {
            // Hashes by the underlying Int32, in line with Equals comparing the values.
            return (int) x;
        }
    }

    public class NullableAnimalEventTypeFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::System.Nullable<global::Wish.AnimalEventType>>
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return 5;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::System.Nullable<global::Wish.AnimalEventType> value)
        {
            ZeroFormatter.Internal.BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
            
            // On a Nullable this comparison is the same test as HasValue.
            if (value != null)
            {
                ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset + 1, (int)value.Value);
            }
            else
            {
                // For null the buffer is only grown to offset + 5, leaving the four value bytes
                // unwritten while keeping the size fixed.
                ZeroFormatter.Internal.BinaryUtil.EnsureCapacity(ref bytes, offset, offset + 5);
            }
            
            return 5;
        }

        public override global::System.Nullable<global::Wish.AnimalEventType> Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            // byteSize is 5 even for null, so the reader always skips the whole slot.
            byteSize = 5;
            if (!ZeroFormatter.Internal.BinaryUtil.ReadBoolean(ref bytes, offset)) {
                return null;
            }
            return new global::System.Nullable<global::Wish.AnimalEventType>((global::Wish.AnimalEventType)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset + 1));
        }
    }
}
