using System;
using System.Collections.Generic;
using ZeroFormatter;
using ZeroFormatter.Formatters;
using ZeroFormatter.Internal;

namespace ZeroFormatter
{
    namespace DynamicObjectSegments.Wish
    {
        /// <summary>
        /// Pickup.BounceAnimation is written as its Int32 value in four bytes, so member numbers form part of the
        /// wire and save format.
        /// </summary>
        public class Pickup_BounceAnimationFormatter<TTypeResolver> : Formatter<TTypeResolver, global::Wish.Pickup.BounceAnimation>
            where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
        {
            public override int? GetLength()
            {
                return 4;
            }

            public override int Serialize(ref byte[] bytes, int offset, global::Wish.Pickup.BounceAnimation value)
            {
                return BinaryUtil.WriteInt32(ref bytes, offset, (Int32)value);
            }

            public override global::Wish.Pickup.BounceAnimation Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
            {
                byteSize = 4;
                // The cast does not reject undefined integers.
                return (global::Wish.Pickup.BounceAnimation)BinaryUtil.ReadInt32(ref bytes, offset);
            }
        }
    }
}
