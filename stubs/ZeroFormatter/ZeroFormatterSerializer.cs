// Stand-in for the ZeroFormatter library: ZeroFormatterSerializer, the entry point that turns a value into bytes and back.
using System;
using ZeroFormatter.Formatters;

namespace ZeroFormatter
{
    public static class ZeroFormatterSerializer
    {
        /// <summary>The bytes of obj, written by the formatter registered for T (exactly as long as the data).</summary>
        public static byte[] Serialize<T>(T obj)
        {
            byte[] buffer = null;
            var size = Formatter<DefaultResolver, T>.Default.Serialize(ref buffer, 0, obj);
            if (buffer == null)
            {
                return new byte[0];
            }
            if (buffer.Length != size)
            {
                Array.Resize(ref buffer, size);
            }
            return buffer;
        }

        /// <summary>
        /// The value stored in bytes. Object records come back as lazy views over bytes: they read
        /// their members from it, write changed fixed-size members back into it, and must not
        /// outlive changes that others make to the array.
        /// </summary>
        public static T Deserialize<T>(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }
            int byteSize;
            return Formatter<DefaultResolver, T>.Default.Deserialize(ref bytes, 0, new DirtyTracker(), out byteSize);
        }
    }
}
