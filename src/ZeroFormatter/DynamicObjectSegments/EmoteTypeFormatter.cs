/*
 * Converts EmoteType to and from ZeroFormatter bytes. The enum's integer takes 4 bytes.
 * Nullable<EmoteType> takes a presence flag and then the integer, 5 bytes either way. The comparer
 * works on the same integer.
 */
namespace ZeroFormatter.DynamicObjectSegments
{
    using System;
    using System.Collections.Generic;


    public class EmoteTypeFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::EmoteType>
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        
        public override Nullable<int> GetLength()
        {
            // Constant, so the formatter can be sized without looking at any value.
            return 4;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::EmoteType value)
        {
            // The helper's return value is passed through as the count of bytes written.
            return ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset, (int)value);
        }

        public override global::EmoteType Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            // Nothing is read to decide the size; every EmoteType takes 4 bytes.
            byteSize = 4;
            return (global::EmoteType)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset);
        }
    }

    public class EmoteTypeEqualityComparer : System.Collections.Generic.IEqualityComparer<global::EmoteType>
    {
        public bool Equals(global::EmoteType x, global::EmoteType y)
        {
            return x == y;
        }

        public int GetHashCode(global::EmoteType x)
        {
            // Returns the integer itself, so equal EmoteTypes share a hash.
            return (int)x;
        }
    }

    public class NullableEmoteTypeFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, Nullable<global::EmoteType>>
       where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
       public override Nullable<int> GetLength()
       {
           // 1 flag byte plus 4 integer bytes; this must equal what Serialize returns.
           return 5;
       }

       public override int Serialize(ref byte[] bytes, int offset, Nullable<global::EmoteType> value)
       {
           // True when a value is present and false for null; Deserialize tests this byte first.
           global::ZeroFormatter.Internal.BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
    
           if (value.HasValue)
           {
               ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset + 1, (int)value.Value);
           }
           else
           {
               global::ZeroFormatter.Internal.BinaryUtil.EnsureCapacity(ref bytes, offset, offset + 5);
           }
           return 5;
       }

       public override Nullable<global::EmoteType> Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
       {
           byteSize = 5;
           if (!global::ZeroFormatter.Internal.BinaryUtil.ReadBoolean(ref bytes, offset))
           {
               // Null comes back without touching bytes offset + 1 to offset + 4.
               return null;
           }
           return (global::EmoteType)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset + 1);
       }
    }
}
