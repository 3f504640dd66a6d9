namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    using System;
    using ZeroFormatter;
    using ZeroFormatter.Internal;
    using ZeroFormatter.Formatters;
    using ZeroFormatter.Segments;

    public class GameSaveDataFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.GameSaveData>
        where TTypeResolver : ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return null;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::Wish.GameSaveData value)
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
                offset += 16;
                offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, global::Wish.CharacterData>(ref bytes, startOffset, offset, 0, value.characterData);
                offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, global::Wish.WorldData>(ref bytes, startOffset, offset, 1, value.worldData);
                return ObjectSegmentHelper.WriteSize(ref bytes, startOffset, offset, 1);
            }
        }

        public override global::Wish.GameSaveData Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = BinaryUtil.ReadInt32(ref bytes, offset);
            if (byteSize == -1)
            {
                byteSize = 4;
                return null;
            }
            
            return new GameSaveDataObjectSegment<TTypeResolver>(tracker, new ArraySegment<byte>(bytes, offset, byteSize));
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
    public class GameSaveData 
    {
        [IndexAttribute(0)]
        public virtual global::Wish.CharacterData characterData { get; set; }

        [IndexAttribute(1)]
        public virtual global::Wish.WorldData worldData { get; set; }
    }
}
