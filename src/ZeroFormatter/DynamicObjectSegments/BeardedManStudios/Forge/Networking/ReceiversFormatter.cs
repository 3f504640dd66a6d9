/*
 * Maps the Receivers enum onto ZeroFormatter's fixed-size encoding. A bare value is written as its
 * 4-byte integer. A nullable value is written as a flag byte plus that integer in a 5-byte slot.
 * The equality comparer compares and hashes values by the same integer.
 */
namespace ZeroFormatter.DynamicObjectSegments.BeardedManStudios.Forge.Networking
{
    using System;
    using System.Collections.Generic;


    public class ReceiversFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::BeardedManStudios.Forge.Networking.Receivers>
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        
        public override Nullable<int> GetLength()
        {
            return 4;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::BeardedManStudios.Forge.Networking.Receivers value)
        {
            // The count of bytes written that WriteInt32 returns is handed back to the caller so
            // it can advance its offset.
            return ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset, (int)value);
        }

        public override global::BeardedManStudios.Forge.Networking.Receivers Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = 4;
            // The cast does not check the number against the enum's named members, so an integer
            // with no matching name still comes back as a Receivers value.
            return (global::BeardedManStudios.Forge.Networking.Receivers)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset);
        }
    }

    public class ReceiversEqualityComparer : System.Collections.Generic.IEqualityComparer<global::BeardedManStudios.Forge.Networking.Receivers>
    {
        public bool Equals(global::BeardedManStudios.Forge.Networking.Receivers x, global::BeardedManStudios.Forge.Networking.Receivers y)
        {
            return x == y;
        }

        public int GetHashCode(global::BeardedManStudios.Forge.Networking.Receivers x)
        {
            return (int)x;
        }
    }

    public class NullableReceiversFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, Nullable<global::BeardedManStudios.Forge.Networking.Receivers>>
       where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
       public override Nullable<int> GetLength()
       {
           return 5;
       }

       public override int Serialize(ref byte[] bytes, int offset, Nullable<global::BeardedManStudios.Forge.Networking.Receivers> value)
       {
           global::ZeroFormatter.Internal.BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
    
           if (value.HasValue)
           {
               ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset + 1, (int)value.Value);
           }
           else
           {
               // With no value only the flag byte is written. EnsureCapacity is still called with
               // offset + 5 so the buffer is checked for room against the 5-byte slot that the
               // return value claims.
               global::ZeroFormatter.Internal.BinaryUtil.EnsureCapacity(ref bytes, offset, offset + 5);
           }
           return 5;
       }

       public override Nullable<global::BeardedManStudios.Forge.Networking.Receivers> Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
       {
           byteSize = 5;
           // A false flag ends the read at once; the 4 bytes after it are left unread but are
           // still counted in byteSize.
           if (!global::ZeroFormatter.Internal.BinaryUtil.ReadBoolean(ref bytes, offset))
           {
               return null;
           }
           return (global::BeardedManStudios.Forge.Networking.Receivers)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset + 1);
       }
    }
}
