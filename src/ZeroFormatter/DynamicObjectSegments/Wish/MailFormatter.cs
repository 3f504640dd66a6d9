/*
 * Reads and writes MailData, a single list of item amounts, in ZeroFormatter's object layout. Null
 * is a 4-byte -1, and reading returns a lazy MailDataObjectSegment.
 */
namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class MailDataFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Wish.MailData> where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new ()
    {
        public override int? GetLength()
        {
            return default(int?);
        }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.MailData value)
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
            // 8 header bytes plus one 4-byte slot for index 0, giving 12.
            offset += 12;
            // The list is written by the resolver's IList formatter after the header.
            offset += ZeroFormatter.Segments.ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Collections.Generic.IList<global::Wish.ItemAmount>>(ref bytes, startOffset, offset, 0, value.items);
            return ZeroFormatter.Segments.ObjectSegmentHelper.WriteSize(ref bytes, startOffset, offset, 0); // lastIndex = 0
        }

        public override global::Wish.MailData Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset);
            // -1 means null and occupies 4 bytes.
            if (byteSize == -1)
            {
                byteSize = 4;
                return null;
            }
            else
            {
                return new MailDataObjectSegment<TTypeResolver>(tracker, new System.ArraySegment<byte>(bytes, offset, byteSize));
            }
        }
    }
}
namespace Wish
{
    /// <summary>
    /// Only `items`, at index 0, is stored.
    /// </summary>
    [ZeroFormatter.ZeroFormattableAttribute]
    public class MailData
    {
        [ZeroFormatter.IndexAttribute(0)]
        public virtual System.Collections.Generic.IList<ItemAmount> items { get; set; }
    }
}
