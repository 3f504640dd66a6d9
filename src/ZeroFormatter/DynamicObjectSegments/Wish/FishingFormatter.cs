/*
 * Reads and writes FishingData in ZeroFormatter's object layout: a state byte, a grid position, a
 * facing Direction and a float power, at indices 0 to 3. Null is a 4-byte -1. Deserialize hands
 * back a FishingDataObjectSegment that reads fields from the bytes when they are accessed.
 */
namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class FishingDataFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Wish.FishingData> where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new ()
    {
        public override int? GetLength()
        {
            return default(int?);
        }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.FishingData value)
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
            // 8 header bytes plus 4 slots of 4 bytes, one for each index 0 to 3, giving 24.
            offset += 24;
            offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, byte>(ref bytes, startOffset, offset, 0, value.state);
            offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, global::Wish.SerializedVector2Int>(ref bytes, startOffset, offset, 1, value.position);
            // The Direction enum is written through the formatter the resolver supplies for it.
            offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, global::Direction>(ref bytes, startOffset, offset, 2, value.direction);
            offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Single>(ref bytes, startOffset, offset, 3, value.power);
            // The last index passed here, 3, matches the final field written.
            return ZeroFormatter.Segments.ObjectSegmentHelper.WriteSize(ref bytes, startOffset, offset, 3); // lastIndex = 3
        }

        public override global::Wish.FishingData Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset);
            // A stored -1 is null and counts as 4 bytes read.
            if (byteSize == -1)
            {
                byteSize = 4;
                return null;
            }
            else
            {
                // Field values stay in the byte array until the segment reads them.
                return new FishingDataObjectSegment<TTypeResolver>(tracker, new System.ArraySegment<byte>(bytes, offset, byteSize));
            }
        }
    }
}
namespace Wish
{
    /// <summary>
    /// The index numbers define the stored layout; new fields need new, higher indices.
    /// </summary>
    [ZeroFormatter.ZeroFormattableAttribute]
    public class FishingData
    {
        [ZeroFormatter.IndexAttribute(0)]
        public virtual byte state { get; set; }
        [ZeroFormatter.IndexAttribute(1)]
        public virtual SerializedVector2Int position { get; set; }
        [ZeroFormatter.IndexAttribute(2)]
        public virtual Direction direction { get; set; }
        [ZeroFormatter.IndexAttribute(3)]
        public virtual float power { get; set; }
    }
}
