/*
 * Turns the SimpleJSON JSONBinaryTag enum into bytes for ZeroFormatter and back. A plain tag takes
 * 4 bytes holding its integer. The nullable form takes a presence flag and then those 4 bytes, 5
 * in all. A comparer keyed on the same integer is included for collections of tags.
 */
namespace ZeroFormatter.DynamicObjectSegments.BeardedManStudios.SimpleJSON
{
    using System;
    using System.Collections.Generic;


    public class JSONBinaryTagFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::BeardedManStudios.SimpleJSON.JSONBinaryTag>
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        
        public override Nullable<int> GetLength()
        {
            // A non-null length tells the caller every JSONBinaryTag takes exactly 4 bytes.
            return 4;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::BeardedManStudios.SimpleJSON.JSONBinaryTag value)
        {
            return ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset, (int)value);
        }

        public override global::BeardedManStudios.SimpleJSON.JSONBinaryTag Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            // byteSize reports how far the caller should move past offset; it is fixed because the
            // encoding has no length prefix.
            byteSize = 4;
            return (global::BeardedManStudios.SimpleJSON.JSONBinaryTag)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset);
        }
    }

    public class JSONBinaryTagEqualityComparer : System.Collections.Generic.IEqualityComparer<global::BeardedManStudios.SimpleJSON.JSONBinaryTag>
    {
        public bool Equals(global::BeardedManStudios.SimpleJSON.JSONBinaryTag x, global::BeardedManStudios.SimpleJSON.JSONBinaryTag y)
        {
            return x == y;
        }

        public int GetHashCode(global::BeardedManStudios.SimpleJSON.JSONBinaryTag x)
        {
            // Hashing to the raw integer keeps GetHashCode consistent with Equals, which compares
            // the same values.
            return (int)x;
        }
    }

    public class NullableJSONBinaryTagFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, Nullable<global::BeardedManStudios.SimpleJSON.JSONBinaryTag>>
       where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
       public override Nullable<int> GetLength()
       {
           return 5;
       }

       public override int Serialize(ref byte[] bytes, int offset, Nullable<global::BeardedManStudios.SimpleJSON.JSONBinaryTag> value)
       {
           global::ZeroFormatter.Internal.BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
    
           if (value.HasValue)
           {
               // Writing at offset + 1 leaves byte offset for the flag; for example, offset 4
               // gives the flag at 4 and the integer in bytes 5 to 8.
               ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset + 1, (int)value.Value);
           }
           else
           {
               global::ZeroFormatter.Internal.BinaryUtil.EnsureCapacity(ref bytes, offset, offset + 5);
           }
           return 5;
       }

       public override Nullable<global::BeardedManStudios.SimpleJSON.JSONBinaryTag> Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
       {
           byteSize = 5;
           if (!global::ZeroFormatter.Internal.BinaryUtil.ReadBoolean(ref bytes, offset))
           {
               // A false flag means no value was stored, so null is returned without reading the
               // integer.
               return null;
           }
           return (global::BeardedManStudios.SimpleJSON.JSONBinaryTag)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset + 1);
       }
    }
}
