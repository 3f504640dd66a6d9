/*
 * Lets ZeroFormatter store DialogueTreeType values. The enum is stored as a 4-byte integer.
 * Nullable<DialogueTreeType> is stored as a flag byte and then that integer, in a fixed 5-byte
 * slot. The comparer judges and hashes values by that integer.
 */
namespace ZeroFormatter.DynamicObjectSegments
{
    using System;
    using System.Collections.Generic;


    public class DialogueTreeTypeFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::DialogueTreeType>
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        
        public override Nullable<int> GetLength()
        {
            return 4;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::DialogueTreeType value)
        {
            // Returns what WriteInt32 reports as written rather than a literal 4.
            return ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset, (int)value);
        }

        public override global::DialogueTreeType Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = 4;
            // Any integer in the 4 bytes is cast to DialogueTreeType, including ones that name no
            // member.
            return (global::DialogueTreeType)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset);
        }
    }

    public class DialogueTreeTypeEqualityComparer : System.Collections.Generic.IEqualityComparer<global::DialogueTreeType>
    {
        public bool Equals(global::DialogueTreeType x, global::DialogueTreeType y)
        {
            // Two values are equal exactly when their integers are.
            return x == y;
        }

        public int GetHashCode(global::DialogueTreeType x)
        {
            return (int)x;
        }
    }

    public class NullableDialogueTreeTypeFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, Nullable<global::DialogueTreeType>>
       where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
       public override Nullable<int> GetLength()
       {
           return 5;
       }

       public override int Serialize(ref byte[] bytes, int offset, Nullable<global::DialogueTreeType> value)
       {
           // The flag goes first in every case, so Deserialize can decide between null and a value
           // from one byte.
           global::ZeroFormatter.Internal.BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
    
           if (value.HasValue)
           {
               ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset + 1, (int)value.Value);
           }
           else
           {
               global::ZeroFormatter.Internal.BinaryUtil.EnsureCapacity(ref bytes, offset, offset + 5);
           }
           // Returns 5 for null and non-null alike, matching GetLength and the byteSize set in
           // Deserialize.
           return 5;
       }

       public override Nullable<global::DialogueTreeType> Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
       {
           byteSize = 5;
           if (!global::ZeroFormatter.Internal.BinaryUtil.ReadBoolean(ref bytes, offset))
           {
               return null;
           }
           // Reads the integer at offset + 1, just past the flag checked above.
           return (global::DialogueTreeType)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset + 1);
       }
    }
}
