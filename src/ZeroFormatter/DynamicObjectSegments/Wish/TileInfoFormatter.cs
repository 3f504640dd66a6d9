/*
 * Writes each TileInfo as its 4-byte integer value and casts it back on read; GetLength reports
 * that fixed size of 4.
 */
namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class TileInfoFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Wish.TileInfo> where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {

        public override int? GetLength()
        {
            return 4;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::Wish.TileInfo value)
        {
            return ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset, (int)value);
        }

        public override global::Wish.TileInfo Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = 4;
            // The cast does no range check, so any stored integer becomes a TileInfo, even one
            // that matches no named member.
            return (global::Wish.TileInfo)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset);
        }
    }
}
