/*
 * Handles AvatarSize in ZeroFormatter's binary form. The enum is written as its 4-byte integer.
 * Nullable<AvatarSize> is written as a flag byte followed by the integer, taking 5 bytes even for
 * null. The comparer compares and hashes AvatarSize by its integer value. In each formatter,
 * GetLength, the Serialize return and the Deserialize byteSize must all give the same number.
 */
namespace ZeroFormatter.DynamicObjectSegments.ForgeSteamworksNETExample
{
    using System;
    using System.Collections.Generic;


    public class AvatarSizeFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::ForgeSteamworksNETExample.AvatarSize>
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        
        public override Nullable<int> GetLength()
        {
            return 4;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::ForgeSteamworksNETExample.AvatarSize value)
        {
            return ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset, (int)value);
        }

        public override global::ForgeSteamworksNETExample.AvatarSize Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = 4;
            // There is no range check, so whatever integer is stored becomes the AvatarSize
            // returned.
            return (global::ForgeSteamworksNETExample.AvatarSize)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset);
        }
    }

    public class AvatarSizeEqualityComparer : System.Collections.Generic.IEqualityComparer<global::ForgeSteamworksNETExample.AvatarSize>
    {
        public bool Equals(global::ForgeSteamworksNETExample.AvatarSize x, global::ForgeSteamworksNETExample.AvatarSize y)
        {
            // == on the enum compares the two underlying integers.
            return x == y;
        }

        public int GetHashCode(global::ForgeSteamworksNETExample.AvatarSize x)
        {
            return (int)x;
        }
    }

    public class NullableAvatarSizeFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, Nullable<global::ForgeSteamworksNETExample.AvatarSize>>
       where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
       public override Nullable<int> GetLength()
       {
           return 5;
       }

       public override int Serialize(ref byte[] bytes, int offset, Nullable<global::ForgeSteamworksNETExample.AvatarSize> value)
       {
           global::ZeroFormatter.Internal.BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
    
           if (value.HasValue)
           {
               ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset + 1, (int)value.Value);
           }
           else
           {
               // For null only the flag is written. The EnsureCapacity call, given offset + 5, is
               // there for the 4 value bytes that the reported size of 5 still counts.
               global::ZeroFormatter.Internal.BinaryUtil.EnsureCapacity(ref bytes, offset, offset + 5);
           }
           return 5;
       }

       public override Nullable<global::ForgeSteamworksNETExample.AvatarSize> Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
       {
           // Fixed at 5 so a reader skips the whole slot, flag and value, in both cases.
           byteSize = 5;
           if (!global::ZeroFormatter.Internal.BinaryUtil.ReadBoolean(ref bytes, offset))
           {
               return null;
           }
           return (global::ForgeSteamworksNETExample.AvatarSize)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset + 1);
       }
    }
}
