/*
 * Writes UnityEngine.KeyCode as a fixed four-byte Int32 in ZeroFormatter buffers, reads it back by
 * casting the number, and compares key codes by that number.
 */
using System;
using System.Collections.Generic;
using ZeroFormatter;
using ZeroFormatter.Formatters;
using ZeroFormatter.Internal;

namespace ZeroFormatter
{
    namespace DynamicObjectSegments.UnityEngine
    {
        /// <summary>
        /// KeyCode is written as its Int32 value in four bytes, so member numbers form part of the
        /// wire and save format.
        /// </summary>
        public class KeyCodeFormatter<TTypeResolver> : Formatter<TTypeResolver, global::UnityEngine.KeyCode>
            where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
        {
            public override int? GetLength()
            {
                // A fixed size lets fields of this type keep a constant four-byte slot, as the
                // ButtonData segment's element sizes assume.
                return 4;
            }

            public override int Serialize(ref byte[] bytes, int offset, global::UnityEngine.KeyCode value)
            {
                return BinaryUtil.WriteInt32(ref bytes, offset, (Int32)value);
            }

            public override global::UnityEngine.KeyCode Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
            {
                byteSize = 4;
                // A number with no named KeyCode member is still returned, as an unnamed enum
                // value.
                return (global::UnityEngine.KeyCode)BinaryUtil.ReadInt32(ref bytes, offset);
            }
        }

        public class KeyCodeEqualityComparer : System.Collections.Generic.IEqualityComparer<global::UnityEngine.KeyCode>
        {
            /// <summary>
            /// The hash is the key code's number, so equal key codes always hash the same.
            /// </summary>
            public bool Equals(global::UnityEngine.KeyCode x, global::UnityEngine.KeyCode y) => x == y;
            public int GetHashCode(global::UnityEngine.KeyCode x) => (Int32)x;
        }
    }
}
