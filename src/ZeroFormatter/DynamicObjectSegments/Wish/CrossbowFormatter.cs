/*
 * Reads and writes CrossbowData, its two byte fields, the arrow count and the arrow type, in
 * ZeroFormatter's object layout. Null is written as a 4-byte -1, and reading returns a lazy
 * CrossbowDataObjectSegment over the bytes.
 */
namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class CrossbowDataFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Wish.CrossbowData> where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new ()
    {
        public override int? GetLength()
        {
            return default(int?);
        }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.CrossbowData value)
        {
            var zeroFormatterSegment = value as ZeroFormatter.Segments.IZeroFormatterSegment;
            if (zeroFormatterSegment != default(ZeroFormatter.Segments.IZeroFormatterSegment))
            {
                return zeroFormatterSegment.Serialize(ref bytes, offset);
            }
            if (value == null)
            {
                ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset, -1);
                return 4;
            }
            var startOffset = offset;
            // 8 header bytes plus 4 for each of the indices 0 and 1, giving 16.
            offset += 16;
            offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, byte>(ref bytes, startOffset, offset, 0, value.numArrows);
            offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, byte>(ref bytes, startOffset, offset, 1, value.arrowType);
            // The last index, 1, must equal the highest index written above.
            return ZeroFormatter.Segments.ObjectSegmentHelper.WriteSize(ref bytes, startOffset, offset, 1); // lastIndex = 1
        }

        public override global::Wish.CrossbowData Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset);
            // -1 means null, which occupies exactly 4 bytes.
            if (byteSize == -1)
            {
                byteSize = 4;
                return null;
            }
            else
            {
                return new CrossbowDataObjectSegment<TTypeResolver>(tracker, new System.ArraySegment<byte>(bytes, offset, byteSize));
            }
        }
    }
}
namespace Wish
{
    /// <summary>
    /// ZeroFormatter requires virtual properties, and the Index values fix each field's slot, so
    /// changing them breaks data already stored.
    /// </summary>
    [ZeroFormatter.ZeroFormattableAttribute]
    public class CrossbowData
    {
        [ZeroFormatter.IndexAttribute(0)]
        public virtual byte numArrows { get; set; }
        [ZeroFormatter.IndexAttribute(1)]
        public virtual byte arrowType { get; set; }
    }
}
