namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    using System;
    using System.Collections.Generic;
    using ZeroFormatter;
    using ZeroFormatter.Internal;
    using ZeroFormatter.Formatters;
    using ZeroFormatter.Segments;

    public class WorldDataFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.WorldData>
        where TTypeResolver : ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return null;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::Wish.WorldData value)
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
                offset += 60;
                offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.DateTime>(ref bytes, startOffset, offset, 0, value.time);
                offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, int>(ref bytes, startOffset, offset, 1, value.day);
                offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, int>(ref bytes, startOffset, offset, 2, value.coins);
                offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Collections.Generic.Dictionary<short, System.Collections.Generic.Dictionary<ZeroFormatter.KeyTuple<ushort, ushort>, byte>>>(ref bytes, startOffset, offset, 4, value.tileInfo);
                offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Collections.Generic.Dictionary<short, System.Collections.Generic.Dictionary<ZeroFormatter.KeyTuple<ushort, ushort, sbyte>, global::Wish.DecorationPositionData>>>(ref bytes, startOffset, offset, 5, value.decorations);
                offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Collections.Generic.Dictionary<short, System.Collections.Generic.Dictionary<ZeroFormatter.KeyTuple<ushort, ushort>, byte>>>(ref bytes, startOffset, offset, 6, value.farmingInfo);
                offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Collections.Generic.Dictionary<int, byte[]>>(ref bytes, startOffset, offset, 7, value.progress);
                offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Collections.Generic.Dictionary<int, global::Wish.SerializedVector2>>(ref bytes, startOffset, offset, 8, value.housePortalSpots);
                offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Collections.Generic.IList<global::Wish.AnimalPositionData>>(ref bytes, startOffset, offset, 9, value.animals);
                offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, System.Collections.Generic.IList<global::Wish.PetPositionData>>(ref bytes, startOffset, offset, 10, value.pets);
                offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, int>(ref bytes, startOffset, offset, 11, value.orbs);
                offset += ObjectSegmentHelper.SerializeFromFormatter<TTypeResolver, int>(ref bytes, startOffset, offset, 12, value.tickets);
                return ObjectSegmentHelper.WriteSize(ref bytes, startOffset, offset, 12);
            }
        }

        public override global::Wish.WorldData Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = BinaryUtil.ReadInt32(ref bytes, offset);
            if (byteSize == -1)
            {
                byteSize = 4;
                return null;
            }
            
            return new WorldDataObjectSegment<TTypeResolver>(tracker, new ArraySegment<byte>(bytes, offset, byteSize));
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
    public class WorldData 
    {
        [IgnoreFormat]
        public System.Collections.Generic.Dictionary<short, System.Collections.Generic.Dictionary<ZeroFormatter.KeyTuple<ushort, ushort>, byte>> TileInfo { get { return tileInfo ?? (tileInfo = new System.Collections.Generic.Dictionary<short, System.Collections.Generic.Dictionary<ZeroFormatter.KeyTuple<ushort, ushort>, byte>>()); } }
        [IgnoreFormat]
        public System.Collections.Generic.Dictionary<short, System.Collections.Generic.Dictionary<ZeroFormatter.KeyTuple<ushort, ushort, sbyte>, global::Wish.DecorationPositionData>> Decorations { get { return decorations ?? (decorations = new System.Collections.Generic.Dictionary<short, System.Collections.Generic.Dictionary<ZeroFormatter.KeyTuple<ushort, ushort, sbyte>, global::Wish.DecorationPositionData>>()); } }

        public void UpdateMeta(int scene, int x, int y, int z, byte[] meta)
        {
            var sceneID = (ushort)scene;
            if (!Decorations.ContainsKey((short)sceneID))
                return;
            var location = new ZeroFormatter.KeyTuple<ushort, ushort, sbyte>((ushort)x, (ushort)y, (sbyte)z);
            if (Decorations[(short)sceneID].ContainsKey(location))
                Decorations[(short)sceneID][location].meta = meta;
        }

        [IgnoreFormat]
        public System.Collections.Generic.Dictionary<short, System.Collections.Generic.Dictionary<ZeroFormatter.KeyTuple<ushort, ushort>, byte>> FarmingInfo { get { return farmingInfo ?? (farmingInfo = new System.Collections.Generic.Dictionary<short, System.Collections.Generic.Dictionary<ZeroFormatter.KeyTuple<ushort, ushort>, byte>>()); } }
        [IgnoreFormat]
        public System.Collections.Generic.Dictionary<int, byte[]> Progress { get { return progress ?? (progress = new System.Collections.Generic.Dictionary<int, byte[]>()); } }
        [IgnoreFormat]
        public System.Collections.Generic.Dictionary<int, global::Wish.SerializedVector2> HousePortalSpots { get { return housePortalSpots ?? (housePortalSpots = new System.Collections.Generic.Dictionary<int, global::Wish.SerializedVector2>()); } }
        [IndexAttribute(0)]
        public virtual System.DateTime time { get; set; } = new System.DateTime(1, 2, 1, 6, 0, 0, DateTimeKind.Utc);

        [IndexAttribute(1)]
        public virtual int day { get; set; } = 1;

        [IndexAttribute(2)]
        public virtual int coins { get; set; } = 100;

        [IndexAttribute(4)]
        public virtual System.Collections.Generic.Dictionary<short, System.Collections.Generic.Dictionary<ZeroFormatter.KeyTuple<ushort, ushort>, byte>> tileInfo { get; set; } = new System.Collections.Generic.Dictionary<short, System.Collections.Generic.Dictionary<ZeroFormatter.KeyTuple<ushort, ushort>, byte>>();

        [IndexAttribute(5)]
        public virtual System.Collections.Generic.Dictionary<short, System.Collections.Generic.Dictionary<ZeroFormatter.KeyTuple<ushort, ushort, sbyte>, global::Wish.DecorationPositionData>> decorations { get; set; } = new System.Collections.Generic.Dictionary<short, System.Collections.Generic.Dictionary<ZeroFormatter.KeyTuple<ushort, ushort, sbyte>, global::Wish.DecorationPositionData>>();

        [IndexAttribute(6)]
        public virtual System.Collections.Generic.Dictionary<short, System.Collections.Generic.Dictionary<ZeroFormatter.KeyTuple<ushort, ushort>, byte>> farmingInfo { get; set; } = new System.Collections.Generic.Dictionary<short, System.Collections.Generic.Dictionary<ZeroFormatter.KeyTuple<ushort, ushort>, byte>>();

        [IndexAttribute(7)]
        public virtual System.Collections.Generic.Dictionary<int, byte[]> progress { get; set; } = new System.Collections.Generic.Dictionary<int, byte[]>();

        [IndexAttribute(8)]
        public virtual System.Collections.Generic.Dictionary<int, global::Wish.SerializedVector2> housePortalSpots { get; set; } = new System.Collections.Generic.Dictionary<int, global::Wish.SerializedVector2>();

        [IndexAttribute(9)]
        public virtual System.Collections.Generic.IList<global::Wish.AnimalPositionData> animals { get; set; }

        [IndexAttribute(10)]
        public virtual System.Collections.Generic.IList<global::Wish.PetPositionData> pets { get; set; }

        [IndexAttribute(11)]
        public virtual int orbs { get; set; }

        [IndexAttribute(12)]
        public virtual int tickets { get; set; }
    }
}
