/*
 * Writes a FarmingTileInfo? as a fixed 5-byte block: a 1-byte has-value flag, then the 4-byte
 * integer value.
 */
namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class NullableFarmingTileInfoFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Wish.FarmingTileInfo?> where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {

        public override int? GetLength()
        {
            return 5;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::Wish.FarmingTileInfo? value)
        {
            ZeroFormatter.Internal.BinaryUtil.WriteBoolean(ref bytes, offset, value != null);
            // Value 3 gives flag true and then 3 at offset + 1. A null value writes only the flag,
            // but the buffer still grows to offset + 5, so every value takes 5 bytes.
            if (value != null)
                ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset + 1, (int)value);
            else
                ZeroFormatter.Internal.BinaryUtil.EnsureCapacity(ref bytes, offset, offset + 5);
            return 5;
        }

        public override global::Wish.FarmingTileInfo? Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = 5;
            // A false flag returns null without reading the 4 trailing bytes, whatever they hold.
            if (!ZeroFormatter.Internal.BinaryUtil.ReadBoolean(ref bytes, offset))
                return null;
            return (global::Wish.FarmingTileInfo)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset + 1);
        }
    }
}
