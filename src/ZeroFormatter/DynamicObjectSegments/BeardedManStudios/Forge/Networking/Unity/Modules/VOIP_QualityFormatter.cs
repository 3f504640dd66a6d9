/*
 * Reads and writes VOIP.Quality for ZeroFormatter. The enum is stored as its integer in 4 bytes.
 * Nullable<Quality> takes 5 bytes: a flag byte saying whether a value follows, then the integer.
 * The 5 is reported even in the null case, so the slot keeps its size. A matching comparer tests
 * equality with == and hashes to the integer, for dictionaries and sets keyed by Quality.
 */
namespace ZeroFormatter.DynamicObjectSegments.BeardedManStudios.Forge.Networking.Unity.Modules
{
    using System;
    using System.Collections.Generic;


    /// <summary>
    /// Serialize and Deserialize here must both use 4 bytes; changing one width without the other
    /// would misread every field that follows.
    /// </summary>
    public class VOIP_QualityFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::BeardedManStudios.Forge.Networking.Unity.Modules.VOIP.Quality>
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        
        public override Nullable<int> GetLength()
        {
            return 4;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::BeardedManStudios.Forge.Networking.Unity.Modules.VOIP.Quality value)
        {
            return ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset, (int)value);
        }

        public override global::BeardedManStudios.Forge.Networking.Unity.Modules.VOIP.Quality Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = 4;
            // Reads the 4 bytes at offset and casts them back; no flag precedes a non-nullable
            // value.
            return (global::BeardedManStudios.Forge.Networking.Unity.Modules.VOIP.Quality)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset);
        }
    }

    public class VOIP_QualityEqualityComparer : System.Collections.Generic.IEqualityComparer<global::BeardedManStudios.Forge.Networking.Unity.Modules.VOIP.Quality>
    {
        public bool Equals(global::BeardedManStudios.Forge.Networking.Unity.Modules.VOIP.Quality x, global::BeardedManStudios.Forge.Networking.Unity.Modules.VOIP.Quality y)
        {
            // Compares the two enum values directly, so two values match only when their integers
            // match.
            return x == y;
        }

        public int GetHashCode(global::BeardedManStudios.Forge.Networking.Unity.Modules.VOIP.Quality x)
        {
            return (int)x;
        }
    }

    public class NullableVOIP_QualityFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, Nullable<global::BeardedManStudios.Forge.Networking.Unity.Modules.VOIP.Quality>>
       where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
       public override Nullable<int> GetLength()
       {
           return 5;
       }

       public override int Serialize(ref byte[] bytes, int offset, Nullable<global::BeardedManStudios.Forge.Networking.Unity.Modules.VOIP.Quality> value)
       {
           global::ZeroFormatter.Internal.BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
    
           if (value.HasValue)
           {
               ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset + 1, (int)value.Value);
           }
           else
           {
               // Example: a null at offset 0 writes a false flag into byte 0 and leaves bytes 1 to
               // 4 unwritten, though the method still reports 5 bytes used.
               global::ZeroFormatter.Internal.BinaryUtil.EnsureCapacity(ref bytes, offset, offset + 5);
           }
           return 5;
       }

       public override Nullable<global::BeardedManStudios.Forge.Networking.Unity.Modules.VOIP.Quality> Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
       {
           byteSize = 5;
           if (!global::ZeroFormatter.Internal.BinaryUtil.ReadBoolean(ref bytes, offset))
           {
               return null;
           }
           return (global::BeardedManStudios.Forge.Networking.Unity.Modules.VOIP.Quality)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset + 1);
       }
    }
}
