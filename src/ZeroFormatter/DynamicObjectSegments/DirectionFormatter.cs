/*
 * Serializes the Direction enum for ZeroFormatter. On its own it is a 4-byte integer. When
 * nullable, it sits behind a one-byte flag in a 5-byte field. A comparer matches and hashes
 * Directions by that integer. The write and read sides must keep the same widths.
 */
namespace ZeroFormatter.DynamicObjectSegments
{
    using System;
    using System.Collections.Generic;


    public class DirectionFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Direction>
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        
        public override Nullable<int> GetLength()
        {
            // Fixed at 4, the same count Deserialize reports through byteSize.
            return 4;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::Direction value)
        {
            // The cast to int supplies the stored value; the helper's return is the byte count.
            return ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset, (int)value);
        }

        public override global::Direction Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = 4;
            return (global::Direction)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset);
        }
    }

    public class DirectionEqualityComparer : System.Collections.Generic.IEqualityComparer<global::Direction>
    {
        public bool Equals(global::Direction x, global::Direction y)
        {
            return x == y;
        }

        public int GetHashCode(global::Direction x)
        {
            // Each distinct Direction integer gives a distinct hash.
            return (int)x;
        }
    }

    public class NullableDirectionFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, Nullable<global::Direction>>
       where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
       public override Nullable<int> GetLength()
       {
           return 5;
       }

       public override int Serialize(ref byte[] bytes, int offset, Nullable<global::Direction> value)
       {
           global::ZeroFormatter.Internal.BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
    
           if (value.HasValue)
           {
               ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset + 1, (int)value.Value);
           }
           else
           {
               // Only the flag is written for null. The capacity call is made in place of a value
               // write, so room is still asked for up to offset + 5.
               global::ZeroFormatter.Internal.BinaryUtil.EnsureCapacity(ref bytes, offset, offset + 5);
           }
           return 5;
       }

       public override Nullable<global::Direction> Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
       {
           // Set first because both the null path and the value path consume the whole 5-byte
           // slot.
           byteSize = 5;
           if (!global::ZeroFormatter.Internal.BinaryUtil.ReadBoolean(ref bytes, offset))
           {
               return null;
           }
           // For example, a stored flag of true followed by the integer 2 yields (Direction)2.
           return (global::Direction)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset + 1);
       }
    }
}
