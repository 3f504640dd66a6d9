/*
 * Supplies ZeroFormatter with an equality comparer and a nullable formatter for
 * Wish.Pickup.BounceAnimation. The nullable formatter stores a HasValue byte followed by the enum
 * as an Int32, always 5 bytes, even though Pickup sends the plain enum over the network as a
 * single byte.
 */
#pragma warning disable 219
#pragma warning disable 168

namespace ZeroFormatter.DynamicObjectSegments.Wish
{

    public class Pickup_BounceAnimationEqualityComparer : global::System.Collections.Generic.IEqualityComparer<global::Wish.Pickup.BounceAnimation>
    {
        public bool Equals(global::Wish.Pickup.BounceAnimation x, global::Wish.Pickup.BounceAnimation y)
        {
            return x == y;
        }

        public int GetHashCode(global::Wish.Pickup.BounceAnimation x)
        {
            // Hashes by the enum's number, so Normal, Fish and Fall hash to their underlying
            // values.
            return (int) x;
        }
    }

    public class NullablePickup_BounceAnimationFormatter<TTypeResolver> : ZeroFormatter.Formatters.Formatter<TTypeResolver, global::System.Nullable<global::Wish.Pickup.BounceAnimation>>
        where TTypeResolver : ZeroFormatter.Formatters.ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return 5;
        }

        public override int Serialize(ref byte[] bytes, int offset, global::System.Nullable<global::Wish.Pickup.BounceAnimation> value)
        {
            ZeroFormatter.Internal.BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
            
            if (value != null)
            {
                // The enum is widened to an Int32 at offset + 1, after the flag byte.
                ZeroFormatter.Internal.BinaryUtil.WriteInt32(ref bytes, offset + 1, (int)value.Value);
            }
            else
            {
                // Null leaves the value bytes unwritten but grows the buffer so the slot stays 5
                // bytes.
                ZeroFormatter.Internal.BinaryUtil.EnsureCapacity(ref bytes, offset, offset + 5);
            }
            
            return 5;
        }

        public override global::System.Nullable<global::Wish.Pickup.BounceAnimation> Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = 5;
            // A false flag returns null, yet byteSize stays 5 so the reader still skips the
            // reserved bytes.
            if (!ZeroFormatter.Internal.BinaryUtil.ReadBoolean(ref bytes, offset)) {
                return null;
            }
            return new global::System.Nullable<global::Wish.Pickup.BounceAnimation>((global::Wish.Pickup.BounceAnimation)ZeroFormatter.Internal.BinaryUtil.ReadInt32(ref bytes, offset + 1));
        }
    }
}
