namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    using System;
    using ZeroFormatter;
    using ZeroFormatter.Internal;
    using ZeroFormatter.Formatters;
    using ZeroFormatter.Segments;

    public class DecorationPositionDataFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.DecorationPositionData>
        where TTypeResolver : ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return null;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::Wish.DecorationPositionData value)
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
                offset += 32;
                offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, ushort>(ref bytes, startOffset, offset, 0, value.x);
                offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, ushort>(ref bytes, startOffset, offset, 1, value.y);
                offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, sbyte>(ref bytes, startOffset, offset, 2, value.z);
                offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, int>(ref bytes, startOffset, offset, 3, value.id);
                offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, short>(ref bytes, startOffset, offset, 4, value.sceneID);
                offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, byte[]>(ref bytes, startOffset, offset, 5, value.meta);
                return ObjectSegmentHelper.WriteSize(ref bytes, startOffset, offset, 5);
            }
        }

        public override global::Wish.DecorationPositionData Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = BinaryUtil.ReadInt32(ref bytes, offset);
            if (byteSize == -1)
            {
                byteSize = 4;
                return null;
            }
            
            return new DecorationPositionDataObjectSegment<TTypeResolver>(tracker, new ArraySegment<byte>(bytes, offset, byteSize));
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
    public class DecorationPositionData 
    {
        [IndexAttribute(0)]
        public virtual ushort x { get; set; }

        [IndexAttribute(1)]
        public virtual ushort y { get; set; }

        [IndexAttribute(2)]
        public virtual sbyte z { get; set; }

        [IndexAttribute(3)]
        public virtual int id { get; set; }

        [IndexAttribute(4)]
        public virtual short sceneID { get; set; }

        [IndexAttribute(5)]
        public virtual byte[] meta { get; set; }
    }
}
