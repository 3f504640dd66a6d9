/*
 * Gives ZeroFormatter a fixed-size encoding of SaleType. A plain value is 4 bytes holding the
 * enum's integer. Nullable<SaleType> is a flag byte then the integer, 5 bytes in all. A comparer
 * equates and hashes SaleType values by that integer.
 */
namespace ZeroFormatter.DynamicObjectSegments
{
    using System;
    using System.Collections.Generic;


    public class SaleTypeFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::SaleType>
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        
        public override Nullable<int> GetLength()
        {
            // Fixed width, matching the byteSize that Deserialize sets.
            return 4;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::SaleType value)
        {
            return ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset, (int)value);
        }

        public override global::SaleType Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = 4;
            // The read has no flag to check; offset points straight at the integer.
            return (global::SaleType)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset);
        }
    }

    public class SaleTypeEqualityComparer : System.Collections.Generic.IEqualityComparer<global::SaleType>
    {
        public bool Equals(global::SaleType x, global::SaleType y)
        {
            return x == y;
        }

        public int GetHashCode(global::SaleType x)
        {
            // Equal SaleTypes yield the same hash, since both come from the integer.
            return (int)x;
        }
    }

    public class NullableSaleTypeFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, Nullable<global::SaleType>>
       where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
       public override Nullable<int> GetLength()
       {
           return 5;
       }

       public override int Serialize(ref byte[] bytes, int offset, Nullable<global::SaleType> value)
       {
           global::ZeroFormatter.Internal.BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
    
           if (value.HasValue)
           {
               // offset + 1 skips the flag byte. With offset 20 the integer fills bytes 21 to 24
               // and the method returns 5, so the next field starts at 25.
               ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset + 1, (int)value.Value);
           }
           else
           {
               global::ZeroFormatter.Internal.BinaryUtil.EnsureCapacity(ref bytes, offset, offset + 5);
           }
           return 5;
       }

       public override Nullable<global::SaleType> Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
       {
           byteSize = 5;
           // A false flag returns null at once; the value bytes are still counted in byteSize.
           if (!global::ZeroFormatter.Internal.BinaryUtil.ReadBoolean(ref bytes, offset))
           {
               return null;
           }
           return (global::SaleType)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset + 1);
       }
    }
}
