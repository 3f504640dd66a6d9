// Stand-in for the ZeroFormatter library: the lazily decoded object records (IZeroFormatterSegment, CacheSegment, ObjectSegmentHelper).
using System;
using ZeroFormatter.Formatters;
using ZeroFormatter.Interfaces;
using ZeroFormatter.Internal;

namespace ZeroFormatter.Segments
{
    /// <summary>
    /// A record decoded lazily over its original bytes. A clean one (nothing set since it was read)
    /// writes itself by copying those bytes.
    /// </summary>
    public interface IZeroFormatterSegment
    {
        bool CanDirectCopy();

        ArraySegment<byte> GetBufferReference();

        int Serialize(ref byte[] targetBytes, int offset);
    }

    /// <summary>
    /// One variable-size member of a lazy record: its original bytes, decoded on first read.
    /// Setting it marks the record dirty. Reading a mutable value that cannot report its own
    /// changes (a dictionary, an array, a plain list) marks the record dirty as well, since the
    /// caller may change it in place.
    /// </summary>
    public struct CacheSegment<TTypeResolver, T>
        where TTypeResolver : ITypeResolver, new()
    {
        readonly DirtyTracker tracker;
        readonly ArraySegment<byte> originalBytes;
        T cached;
        bool decoded;

        public CacheSegment(DirtyTracker tracker, ArraySegment<byte> originalBytes)
        {
            this.tracker = tracker;
            this.originalBytes = originalBytes;
            this.cached = default(T);
            this.decoded = false;
        }

        public T Value
        {
            get
            {
                if (!decoded)
                {
                    if (originalBytes.Array != null)
                    {
                        var array = originalBytes.Array;
                        int size;
                        cached = Formatter<TTypeResolver, T>.Default.Deserialize(ref array, originalBytes.Offset, tracker, out size);
                    }
                    decoded = true;
                }
                if (tracker != null && ObjectSegmentHelper.MayChangeUnseen(cached))
                {
                    tracker.Dirty();
                }
                return cached;
            }
            set
            {
                if (tracker != null)
                {
                    tracker.Dirty();
                }
                cached = value;
                decoded = true;
            }
        }

        /// <summary>Writes the member: its original bytes while untouched, else the current value.</summary>
        internal int Write(ref byte[] targetBytes, int offset)
        {
            if (!decoded && originalBytes.Array != null)
            {
                return BinaryUtil.WriteBytes(ref targetBytes, offset, originalBytes.Array, originalBytes.Offset, originalBytes.Count);
            }
            return Formatter<TTypeResolver, T>.Default.Serialize(ref targetBytes, offset, decoded ? cached : default(T));
        }
    }

    /// <summary>
    /// Reads and writes object records: Int32 byteSize, Int32 lastIndex, (lastIndex + 1) Int32
    /// offsets measured from the record's first byte (0 for a slot never written), then the data
    /// of each index in index order. Fixed-size members of a lazy record are read from and written
    /// to the record's bytes in place; those that an older, shorter record lacks live in an extra
    /// buffer from CreateExtraFixedBytes.
    /// </summary>
    public static class ObjectSegmentHelper
    {
        const int HeaderSize = 8;

        /// <summary>
        /// True for a decoded value that its holder could change in place without any tracker
        /// seeing it: a reference other than a string, a lazy record or a tracked list.
        /// </summary>
        internal static bool MayChangeUnseen<T>(T value)
        {
            if (typeof(T).IsValueType)
            {
                return false;
            }
            object boxed = value;
            return boxed != null && !(boxed is string) && !(boxed is IZeroFormatterSegment) && !(boxed is ITrackedCollection);
        }

        static int SlotPosition(int startOffset, int index)
        {
            return startOffset + HeaderSize + 4 * index;
        }

        /// <summary>The stored offset of index within the record (0 when absent), or -1 past the last index.</summary>
        static int StoredOffset(ArraySegment<byte> originalBytes, int index, int lastIndex)
        {
            if (index < 0 || index > lastIndex || originalBytes.Array == null)
            {
                return -1;
            }
            var array = originalBytes.Array;
            return BinaryUtil.ReadInt32(ref array, SlotPosition(originalBytes.Offset, index));
        }

        static int ExtraPosition(byte[] extraBytes, int index, int lastIndex)
        {
            if (extraBytes == null)
            {
                throw new InvalidOperationException("Index " + index + " lies past the stored last index " + lastIndex + " and no extra bytes were made for it.");
            }
            return BinaryUtil.ReadInt32(ref extraBytes, 4 * (index - lastIndex - 1));
        }

        static int FixedLength<TTypeResolver, T>(Formatter<TTypeResolver, T> formatter)
            where TTypeResolver : ITypeResolver, new()
        {
            var length = formatter.GetLength();
            if (!length.HasValue)
            {
                throw new InvalidOperationException(typeof(T).FullName + " has no fixed size, so it cannot be a fixed-size member.");
            }
            return length.Value;
        }

        /// <summary>Writes the record's byteSize and lastIndex at startOffset; returns the byteSize.</summary>
        public static int WriteSize(ref byte[] bytes, int startOffset, int lastOffset, int lastIndex)
        {
            var byteSize = lastOffset - startOffset;
            BinaryUtil.EnsureCapacity(ref bytes, startOffset, Math.Max(byteSize, HeaderSize));
            BinaryUtil.WriteInt32(ref bytes, startOffset, byteSize);
            BinaryUtil.WriteInt32(ref bytes, startOffset + 4, lastIndex);
            return byteSize;
        }

        /// <summary>Records offset as the place of index, then writes value there; returns its size.</summary>
        public static int SerializeFromFormatter<TTypeResolver, T>(ref byte[] bytes, int startOffset, int offset, int index, T value)
            where TTypeResolver : ITypeResolver, new()
        {
            BinaryUtil.WriteInt32(ref bytes, SlotPosition(startOffset, index), offset - startOffset);
            return Formatter<TTypeResolver, T>.Default.Serialize(ref bytes, offset, value);
        }

        /// <summary>
        /// Null when the stored record has every index up to schemaLastIndex; else a buffer for the
        /// fixed-size members it lacks: one Int32 position per missing index, then their bytes
        /// (zero, so they read as default values).
        /// </summary>
        public static byte[] CreateExtraFixedBytes(int binaryLastIndex, int schemaLastIndex, int[] elementSizes)
        {
            if (binaryLastIndex >= schemaLastIndex)
            {
                return null;
            }
            var missing = schemaLastIndex - binaryLastIndex;
            var position = 4 * missing;
            var extra = new int[missing];
            for (var k = 0; k < missing; k++)
            {
                var index = binaryLastIndex + 1 + k;
                extra[k] = position;
                position += (elementSizes != null && index >= 0 && index < elementSizes.Length) ? elementSizes[index] : 0;
            }
            var bytes = new byte[position];
            for (var k = 0; k < missing; k++)
            {
                BinaryUtil.WriteInt32(ref bytes, 4 * k, extra[k]);
            }
            return bytes;
        }

        public static T GetFixedProperty<TTypeResolver, T>(ArraySegment<byte> bytes, int index, int lastIndex, byte[] extraBytes, DirtyTracker tracker)
            where TTypeResolver : ITypeResolver, new()
        {
            var formatter = Formatter<TTypeResolver, T>.Default;
            int size;
            if (index <= lastIndex)
            {
                var stored = StoredOffset(bytes, index, lastIndex);
                if (stored <= 0)
                {
                    return default(T);
                }
                var array = bytes.Array;
                return formatter.Deserialize(ref array, bytes.Offset + stored, tracker, out size);
            }
            var position = ExtraPosition(extraBytes, index, lastIndex);
            return formatter.Deserialize(ref extraBytes, position, tracker, out size);
        }

        /// <summary>Writes value over the member's bytes (in the record or the extra buffer) and marks the record dirty.</summary>
        public static void SetFixedProperty<TTypeResolver, T>(ArraySegment<byte> bytes, int index, int lastIndex, byte[] extraBytes, T value, DirtyTracker tracker)
            where TTypeResolver : ITypeResolver, new()
        {
            var formatter = Formatter<TTypeResolver, T>.Default;
            var length = FixedLength(formatter);
            byte[] encoded = null;
            formatter.Serialize(ref encoded, 0, value);
            if (index <= lastIndex)
            {
                var stored = StoredOffset(bytes, index, lastIndex);
                if (stored <= 0)
                {
                    throw new InvalidOperationException("Index " + index + " was not written in the stored record, so it cannot be set in place.");
                }
                Buffer.BlockCopy(encoded, 0, bytes.Array, bytes.Offset + stored, length);
            }
            else
            {
                Buffer.BlockCopy(encoded, 0, extraBytes, ExtraPosition(extraBytes, index, lastIndex), length);
            }
            tracker.Dirty();
        }

        /// <summary>Records offset as the place of index and copies the member's current fixed-size bytes there.</summary>
        public static int SerializeFixedLength<TTypeResolver, T>(ref byte[] targetBytes, int startOffset, int offset, int index, int lastIndex,
            ArraySegment<byte> originalBytes, byte[] extraBytes, DirtyTracker tracker)
            where TTypeResolver : ITypeResolver, new()
        {
            var formatter = Formatter<TTypeResolver, T>.Default;
            var length = FixedLength(formatter);
            BinaryUtil.WriteInt32(ref targetBytes, SlotPosition(startOffset, index), offset - startOffset);
            if (index <= lastIndex)
            {
                var stored = StoredOffset(originalBytes, index, lastIndex);
                if (stored <= 0)
                {
                    return formatter.Serialize(ref targetBytes, offset, default(T));
                }
                return BinaryUtil.WriteBytes(ref targetBytes, offset, originalBytes.Array, originalBytes.Offset + stored, length);
            }
            return BinaryUtil.WriteBytes(ref targetBytes, offset, extraBytes, ExtraPosition(extraBytes, index, lastIndex), length);
        }

        /// <summary>Copies the whole original record to offset; returns its size.</summary>
        public static int DirectCopyAll(ArraySegment<byte> originalBytes, ref byte[] targetBytes, int offset)
        {
            return BinaryUtil.WriteBytes(ref targetBytes, offset, originalBytes.Array, originalBytes.Offset, originalBytes.Count);
        }

        /// <summary>
        /// The bytes of a variable-size member: from its offset to the next member's offset (or the
        /// record's end). Empty (no array) when the stored record lacks the index.
        /// </summary>
        public static ArraySegment<byte> GetSegment(ArraySegment<byte> originalBytes, int index, int lastIndex, DirtyTracker tracker)
        {
            var stored = StoredOffset(originalBytes, index, lastIndex);
            if (stored <= 0)
            {
                return default(ArraySegment<byte>);
            }
            var end = originalBytes.Count;
            for (var i = 0; i <= lastIndex; i++)
            {
                var other = StoredOffset(originalBytes, i, lastIndex);
                if (other > stored && other < end)
                {
                    end = other;
                }
            }
            return new ArraySegment<byte>(originalBytes.Array, originalBytes.Offset + stored, end - stored);
        }

        /// <summary>Records offset as the place of index and writes the cached member there; returns its size.</summary>
        public static int SerializeCacheSegment<TTypeResolver, T>(ref byte[] targetBytes, int startOffset, int offset, int index, ref CacheSegment<TTypeResolver, T> segment)
            where TTypeResolver : ITypeResolver, new()
        {
            BinaryUtil.WriteInt32(ref targetBytes, SlotPosition(startOffset, index), offset - startOffset);
            return segment.Write(ref targetBytes, offset);
        }

        /// <summary>
        /// Decodes the member at index (default when the stored record lacks it); a lazy record or a
        /// list reports its changes to tracker, and a value that cannot (a dictionary, an array) marks
        /// it dirty at once.
        /// </summary>
        public static T DeserializeSegment<TTypeResolver, T>(ArraySegment<byte> originalBytes, int index, int lastIndex, DirtyTracker tracker)
            where TTypeResolver : ITypeResolver, new()
        {
            var stored = StoredOffset(originalBytes, index, lastIndex);
            if (stored <= 0)
            {
                return default(T);
            }
            var array = originalBytes.Array;
            int size;
            var value = Formatter<TTypeResolver, T>.Default.Deserialize(ref array, originalBytes.Offset + stored, tracker, out size);
            if (tracker != null && MayChangeUnseen(value))
            {
                // Its holder hands it out as it is, so a change made in place must not be lost.
                tracker.Dirty();
            }
            return value;
        }

        /// <summary>Records offset as the place of index and writes the member (a clean lazy record copies itself); returns its size.</summary>
        public static int SerializeSegment<TTypeResolver, T>(ref byte[] targetBytes, int startOffset, int offset, int index, T segment)
            where TTypeResolver : ITypeResolver, new()
        {
            return SerializeFromFormatter<TTypeResolver, T>(ref targetBytes, startOffset, offset, index, segment);
        }
    }
}
