/*
 * Writes each Speed as its 4-byte integer value and casts it back on read; GetLength reports that
 * fixed size of 4.
 */
namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class SpeedFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Wish.Speed> where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {

        public override int? GetLength()
        {
            return 4;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::Wish.Speed value)
        {
            return ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset, (int)value);
        }

        public override global::Wish.Speed Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = 4;
            // There is no range check, so any stored integer becomes a Speed, even one with no
            // named member.
            return (global::Wish.Speed)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset);
        }
    }
}
