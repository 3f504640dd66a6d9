namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    using System;
    using ZeroFormatter;
    using ZeroFormatter.Internal;
    using ZeroFormatter.Formatters;
    using ZeroFormatter.Segments;

    public class AnimalEventFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.AnimalEvent>
        where TTypeResolver : ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return null;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::Wish.AnimalEvent value)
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
                offset += 12;
                offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, global::Wish.AnimalEventType>(ref bytes, startOffset, offset, 0, value.eventType);
                return ObjectSegmentHelper.WriteSize(ref bytes, startOffset, offset, 0);
            }
        }

        public override global::Wish.AnimalEvent Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = BinaryUtil.ReadInt32(ref bytes, offset);
            if (byteSize == -1)
            {
                byteSize = 4;
                return null;
            }
            
            return new AnimalEventObjectSegment<TTypeResolver>(tracker, new ArraySegment<byte>(bytes, offset, byteSize));
        }
    }
}

namespace Wish
{
    using System;
    using ZeroFormatter;
    using ZeroFormatter.Internal;
    using ZeroFormatter.Segments;

    [ZeroFormattable]
    public class AnimalEvent 
    {
        [IndexAttribute(0)]
        public virtual global::Wish.AnimalEventType eventType { get; set; }
    }
}
