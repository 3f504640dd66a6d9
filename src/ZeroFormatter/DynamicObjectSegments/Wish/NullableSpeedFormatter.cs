/*
 * Writes a Speed? as a fixed 5-byte block: a 1-byte has-value flag, then the 4-byte integer value.
 */
namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class NullableSpeedFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Wish.Speed?> where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {

        public override int? GetLength()
        {
            return 5;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::Wish.Speed? value)
        {
            ZeroFormatter.Internal.BinaryUtil.WriteBoolean(ref bytes, offset, value != null);
            // A null value writes only the flag, but the buffer is still grown to offset + 5 so
            // the size stays 5 either way.
            if (value != null)
                ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset + 1, (int)value);
            else
                ZeroFormatter.Internal.BinaryUtil.EnsureCapacity(ref bytes, offset, offset + 5);
            return 5;
        }

        public override global::Wish.Speed? Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = 5;
            // A false flag yields null, and the 4 bytes after it are never read.
            if (!ZeroFormatter.Internal.BinaryUtil.ReadBoolean(ref bytes, offset))
                return null;
            return (global::Wish.Speed)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset + 1);
        }
    }
}
