namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    using System;
    using System.Collections.Generic;
    using ZeroFormatter;
    using ZeroFormatter.Internal;
    using ZeroFormatter.Formatters;
    using ZeroFormatter.Segments;

    public class ChestDataFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.ChestData>
        where TTypeResolver : ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return null;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::Wish.ChestData value)
        {
            var segment = value as IZeroFormatterSegment;
            if (segment != null)
            {
                return segment.Serialize(ref bytes, offset);
            }
            else
            {
                if (value == null)
                {
                    BinaryUtil.WriteInt32(ref bytes, offset, -1);
                    return 4;
                }

                var startOffset = offset;
                offset += 24;
                offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, int>(ref bytes, startOffset, offset, 0, value.x);
                offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, int>(ref bytes, startOffset, offset, 1, value.y);
                offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Collections.Generic.Dictionary<short, global::Wish.InventoryItemData>>(ref bytes, startOffset, offset, 2, value.items);
                offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, bool>(ref bytes, startOffset, offset, 3, value.inUse);
                return ObjectSegmentHelper.WriteSize(ref bytes, startOffset, offset, 3);
            }
        }

        public override global::Wish.ChestData Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = BinaryUtil.ReadInt32(ref bytes, offset);
            if (byteSize == -1)
            {
                byteSize = 4;
                return null;
            }
            
            return new ChestDataObjectSegment<TTypeResolver>(tracker, new ArraySegment<byte>(bytes, offset, byteSize));
        }
    }
}

namespace Wish
{
    using System;
    using System.Collections.Generic;
    using ZeroFormatter;
    using ZeroFormatter.Internal;
    using ZeroFormatter.Segments;

    [ZeroFormattable]
    public class ChestData 
    {
        [IndexAttribute(0)]
        public virtual int x { get; set; }

        [IndexAttribute(1)]
        public virtual int y { get; set; }

        [IndexAttribute(2)]
        public virtual System.Collections.Generic.Dictionary<short, global::Wish.InventoryItemData> items { get; set; } = new System.Collections.Generic.Dictionary<short, global::Wish.InventoryItemData>();

        [IndexAttribute(3)]
        public virtual bool inUse { get; set; }
    }
}
