// Stand-in for the ZeroFormatter library: BinaryUtil, the little-endian read/write helpers with buffer growth.
using System;
using System.Buffers.Binary;

namespace ZeroFormatter.Internal
{
    /// <summary>
    /// Little-endian primitives over a growable byte array. Every Write* grows the array first
    /// (EnsureCapacity) and returns the number of bytes written.
    /// </summary>
    public static class BinaryUtil
    {
        const int MinimumCapacity = 256;

        /// <summary>
        /// Makes sure that bytes can hold appendLength more bytes from offset on. A null array is
        /// allocated; a short one is replaced by a larger copy (at least twice as large), so callers
        /// always pass the array by ref.
        /// </summary>
        public static void EnsureCapacity(ref byte[] bytes, int offset, int appendLength)
        {
            // ZeroFormatter's own EnsureCapacity makes neither this range check nor the 2 GB check
            // below, and here both throw before anything grows.
            if (offset < 0 || appendLength < 0)
            {
                throw new ArgumentOutOfRangeException(offset < 0 ? nameof(offset) : nameof(appendLength));
            }
            long needed = (long)offset + appendLength;
            if (needed > int.MaxValue)
            {
                throw new InvalidOperationException("ZeroFormatter buffer would exceed 2 GB.");
            }
            if (bytes == null)
            {
                // ZeroFormatter sizes a null array at exactly offset + appendLength, while this
                // stub allocates at least 256 bytes, so writing 4 bytes at offset 0 into null
                // yields a 256-byte array.
                bytes = new byte[Math.Max((int)needed, MinimumCapacity)];
                return;
            }
            if (bytes.Length >= needed)
            {
                return;
            }
            long newLength = Math.Max(Math.Max(needed, (long)bytes.Length * 2), MinimumCapacity);
            if (newLength > Array.MaxLength)
            {
                newLength = needed;
            }
            Array.Resize(ref bytes, (int)newLength);
        }

        public static int WriteInt32(ref byte[] bytes, int offset, int value)
        {
            EnsureCapacity(ref bytes, offset, 4);
            BinaryPrimitives.WriteInt32LittleEndian(bytes.AsSpan(offset, 4), value);
            return 4;
        }

        public static int ReadInt32(ref byte[] bytes, int offset)
        {
            return BinaryPrimitives.ReadInt32LittleEndian(bytes.AsSpan(offset, 4));
        }

        public static int WriteBoolean(ref byte[] bytes, int offset, bool value)
        {
            EnsureCapacity(ref bytes, offset, 1);
            bytes[offset] = value ? (byte)1 : (byte)0;
            return 1;
        }

        public static bool ReadBoolean(ref byte[] bytes, int offset)
        {
            return bytes[offset] != 0;
        }

        // The helpers below serve the library's own built-in formatters.

        internal static int WriteByte(ref byte[] bytes, int offset, byte value)
        {
            EnsureCapacity(ref bytes, offset, 1);
            bytes[offset] = value;
            return 1;
        }

        internal static byte ReadByte(ref byte[] bytes, int offset)
        {
            return bytes[offset];
        }

        internal static int WriteSByte(ref byte[] bytes, int offset, sbyte value)
        {
            return WriteByte(ref bytes, offset, unchecked((byte)value));
        }

        internal static sbyte ReadSByte(ref byte[] bytes, int offset)
        {
            return unchecked((sbyte)bytes[offset]);
        }

        internal static int WriteInt16(ref byte[] bytes, int offset, short value)
        {
            EnsureCapacity(ref bytes, offset, 2);
            BinaryPrimitives.WriteInt16LittleEndian(bytes.AsSpan(offset, 2), value);
            return 2;
        }

        internal static short ReadInt16(ref byte[] bytes, int offset)
        {
            return BinaryPrimitives.ReadInt16LittleEndian(bytes.AsSpan(offset, 2));
        }

        internal static int WriteUInt16(ref byte[] bytes, int offset, ushort value)
        {
            EnsureCapacity(ref bytes, offset, 2);
            BinaryPrimitives.WriteUInt16LittleEndian(bytes.AsSpan(offset, 2), value);
            return 2;
        }

        internal static ushort ReadUInt16(ref byte[] bytes, int offset)
        {
            return BinaryPrimitives.ReadUInt16LittleEndian(bytes.AsSpan(offset, 2));
        }

        internal static int WriteUInt32(ref byte[] bytes, int offset, uint value)
        {
            EnsureCapacity(ref bytes, offset, 4);
            BinaryPrimitives.WriteUInt32LittleEndian(bytes.AsSpan(offset, 4), value);
            return 4;
        }

        internal static uint ReadUInt32(ref byte[] bytes, int offset)
        {
            return BinaryPrimitives.ReadUInt32LittleEndian(bytes.AsSpan(offset, 4));
        }

        internal static int WriteInt64(ref byte[] bytes, int offset, long value)
        {
            EnsureCapacity(ref bytes, offset, 8);
            BinaryPrimitives.WriteInt64LittleEndian(bytes.AsSpan(offset, 8), value);
            return 8;
        }

        internal static long ReadInt64(ref byte[] bytes, int offset)
        {
            return BinaryPrimitives.ReadInt64LittleEndian(bytes.AsSpan(offset, 8));
        }

        internal static int WriteUInt64(ref byte[] bytes, int offset, ulong value)
        {
            EnsureCapacity(ref bytes, offset, 8);
            BinaryPrimitives.WriteUInt64LittleEndian(bytes.AsSpan(offset, 8), value);
            return 8;
        }

        internal static ulong ReadUInt64(ref byte[] bytes, int offset)
        {
            return BinaryPrimitives.ReadUInt64LittleEndian(bytes.AsSpan(offset, 8));
        }

        internal static int WriteSingle(ref byte[] bytes, int offset, float value)
        {
            EnsureCapacity(ref bytes, offset, 4);
            BinaryPrimitives.WriteSingleLittleEndian(bytes.AsSpan(offset, 4), value);
            return 4;
        }

        internal static float ReadSingle(ref byte[] bytes, int offset)
        {
            return BinaryPrimitives.ReadSingleLittleEndian(bytes.AsSpan(offset, 4));
        }

        internal static int WriteDouble(ref byte[] bytes, int offset, double value)
        {
            EnsureCapacity(ref bytes, offset, 8);
            BinaryPrimitives.WriteDoubleLittleEndian(bytes.AsSpan(offset, 8), value);
            return 8;
        }

        internal static double ReadDouble(ref byte[] bytes, int offset)
        {
            return BinaryPrimitives.ReadDoubleLittleEndian(bytes.AsSpan(offset, 8));
        }

        /// <summary>Copies count bytes of source into bytes at offset, growing bytes as needed.</summary>
        internal static int WriteBytes(ref byte[] bytes, int offset, byte[] source, int sourceOffset, int count)
        {
            EnsureCapacity(ref bytes, offset, count);
            Buffer.BlockCopy(source, sourceOffset, bytes, offset, count);
            return count;
        }
    }
}
