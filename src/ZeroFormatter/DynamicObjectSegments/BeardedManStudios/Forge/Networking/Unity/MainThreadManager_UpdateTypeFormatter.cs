/*
 * Encodes MainThreadManager.UpdateType for ZeroFormatter as its integer value in a fixed 4-byte
 * field. Nullable<UpdateType> is encoded as a boolean flag byte followed by that field, 5 bytes
 * whether or not a value is present. Because both lengths are constant, GetLength can report them
 * up front and readers can step past the value without decoding it. The comparer equates and
 * hashes values through the same integer.
 */
namespace ZeroFormatter.DynamicObjectSegments.BeardedManStudios.Forge.Networking.Unity
{
    using System;
    using System.Collections.Generic;


    public class MainThreadManager_UpdateTypeFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::BeardedManStudios.Forge.Networking.Unity.MainThreadManager.UpdateType>
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        
        public override Nullable<int> GetLength()
        {
            return 4;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::BeardedManStudios.Forge.Networking.Unity.MainThreadManager.UpdateType value)
        {
            // bytes is passed by ref, so the helper may hand back a different array; its return
            // value becomes this method's byte count.
            return ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset, (int)value);
        }

        public override global::BeardedManStudios.Forge.Networking.Unity.MainThreadManager.UpdateType Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = 4;
            return (global::BeardedManStudios.Forge.Networking.Unity.MainThreadManager.UpdateType)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset);
        }
    }

    public class MainThreadManager_UpdateTypeEqualityComparer : System.Collections.Generic.IEqualityComparer<global::BeardedManStudios.Forge.Networking.Unity.MainThreadManager.UpdateType>
    {
        public bool Equals(global::BeardedManStudios.Forge.Networking.Unity.MainThreadManager.UpdateType x, global::BeardedManStudios.Forge.Networking.Unity.MainThreadManager.UpdateType y)
        {
            return x == y;
        }

        public int GetHashCode(global::BeardedManStudios.Forge.Networking.Unity.MainThreadManager.UpdateType x)
        {
            return (int)x;
        }
    }

    public class NullableMainThreadManager_UpdateTypeFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, Nullable<global::BeardedManStudios.Forge.Networking.Unity.MainThreadManager.UpdateType>>
       where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
       public override Nullable<int> GetLength()
       {
           // One flag byte plus a 4-byte integer gives the 5 reported here.
           return 5;
       }

       public override int Serialize(ref byte[] bytes, int offset, Nullable<global::BeardedManStudios.Forge.Networking.Unity.MainThreadManager.UpdateType> value)
       {
           global::ZeroFormatter.Internal.BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
    
           if (value.HasValue)
           {
               // The integer goes one byte past offset so it sits right after the flag written
               // above.
               ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset + 1, (int)value.Value);
           }
           else
           {
               global::ZeroFormatter.Internal.BinaryUtil.EnsureCapacity(ref bytes, offset, offset + 5);
           }
           return 5;
       }

       public override Nullable<global::BeardedManStudios.Forge.Networking.Unity.MainThreadManager.UpdateType> Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
       {
           // byteSize is 5 even when the flag is false, so the caller skips the unused value bytes
           // as well.
           byteSize = 5;
           if (!global::ZeroFormatter.Internal.BinaryUtil.ReadBoolean(ref bytes, offset))
           {
               return null;
           }
           return (global::BeardedManStudios.Forge.Networking.Unity.MainThreadManager.UpdateType)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset + 1);
       }
    }
}
