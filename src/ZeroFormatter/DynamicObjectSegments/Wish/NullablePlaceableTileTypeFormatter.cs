/*
 * Writes a PlaceableTileType? as a fixed 5-byte block: a 1-byte has-value flag, then the 4-byte
 * integer value.
 */
namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class NullablePlaceableTileTypeFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Wish.PlaceableTileType?> where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {

        public override int? GetLength()
        {
            return 5;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::Wish.PlaceableTileType? value)
        {
            ZeroFormatter.Internal.BinaryUtil.WriteBoolean(ref bytes, offset, value != null);
            // With a value, its integer goes at offset + 1. A null value writes only the flag, but
            // the buffer still grows to offset + 5, so the block is always 5 bytes.
            if (value != null)
                ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset + 1, (int)value);
            else
                ZeroFormatter.Internal.BinaryUtil.EnsureCapacity(ref bytes, offset, offset + 5);
            return 5;
        }

        public override global::Wish.PlaceableTileType? Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = 5;
            // A false flag returns null without reading the trailing 4 bytes.
            if (!ZeroFormatter.Internal.BinaryUtil.ReadBoolean(ref bytes, offset))
                return null;
            return (global::Wish.PlaceableTileType)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset + 1);
        }
    }
}
