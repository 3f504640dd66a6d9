/*
 * Writes each FarmingTileInfo as its 4-byte integer value and reads it back with a cast, and
 * GetLength reports that fixed size of 4.
 */
namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class FarmingTileInfoFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Wish.FarmingTileInfo> where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {

        public override int? GetLength()
        {
            return 4;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::Wish.FarmingTileInfo value)
        {
            return ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset, (int)value);
        }

        public override global::Wish.FarmingTileInfo Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = 4;
            // The cast does no range check, so any stored integer becomes a FarmingTileInfo, even
            // one that matches no named member.
            return (global::Wish.FarmingTileInfo)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset);
        }
    }
}
