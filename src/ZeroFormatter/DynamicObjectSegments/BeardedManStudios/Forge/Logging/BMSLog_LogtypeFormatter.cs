/*
 * Converts BMSLog.Logtype values to and from bytes for ZeroFormatter. The plain enum is stored as
 * a 4-byte integer. The nullable form is stored as a 1-byte presence flag followed by that
 * integer, 5 bytes in all. A comparer alongside lets hashed collections match the enum by its
 * integer value. In each formatter, Serialize and Deserialize must agree on these fixed sizes, or
 * every offset after the value would shift.
 */
namespace ZeroFormatter.DynamicObjectSegments.BeardedManStudios.Forge.Logging
{
    using System;
    using System.Collections.Generic;


    public class BMSLog_LogtypeFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::BeardedManStudios.Forge.Logging.BMSLog.Logtype>
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        
        /// <summary>
        /// Reporting a fixed length of 4 matches what Serialize writes and what Deserialize reports
        /// in byteSize.
        /// </summary>
        public override Nullable<int> GetLength()
        {
            return 4;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::BeardedManStudios.Forge.Logging.BMSLog.Logtype value)
        {
            return ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset, (int)value);
        }

        public override global::BeardedManStudios.Forge.Logging.BMSLog.Logtype Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            // The size is set before any read because it never depends on the data.
            byteSize = 4;
            return (global::BeardedManStudios.Forge.Logging.BMSLog.Logtype)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset);
        }
    }

    public class BMSLog_LogtypeEqualityComparer : System.Collections.Generic.IEqualityComparer<global::BeardedManStudios.Forge.Logging.BMSLog.Logtype>
    {
        public bool Equals(global::BeardedManStudios.Forge.Logging.BMSLog.Logtype x, global::BeardedManStudios.Forge.Logging.BMSLog.Logtype y)
        {
            return x == y;
        }

        public int GetHashCode(global::BeardedManStudios.Forge.Logging.BMSLog.Logtype x)
        {
            // The underlying integer serves as the hash, so values that are equal under Equals
            // always hash alike.
            return (int)x;
        }
    }

    public class NullableBMSLog_LogtypeFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, Nullable<global::BeardedManStudios.Forge.Logging.BMSLog.Logtype>>
       where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
       public override Nullable<int> GetLength()
       {
           return 5;
       }

       public override int Serialize(ref byte[] bytes, int offset, Nullable<global::BeardedManStudios.Forge.Logging.BMSLog.Logtype> value)
       {
           global::ZeroFormatter.Internal.BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
    
           if (value.HasValue)
           {
               ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset + 1, (int)value.Value);
           }
           else
           {
               global::ZeroFormatter.Internal.BinaryUtil.EnsureCapacity(ref bytes, offset, offset + 5);
           }
           // Both branches occupy 5 bytes. For example, a value at offset 10 puts the flag at byte
           // 10 and the integer in bytes 11 to 14, so the next item starts at 15.
           return 5;
       }

       public override Nullable<global::BeardedManStudios.Forge.Logging.BMSLog.Logtype> Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
       {
           byteSize = 5;
           if (!global::ZeroFormatter.Internal.BinaryUtil.ReadBoolean(ref bytes, offset))
           {
               return null;
           }
           return (global::BeardedManStudios.Forge.Logging.BMSLog.Logtype)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset + 1);
       }
    }
}
