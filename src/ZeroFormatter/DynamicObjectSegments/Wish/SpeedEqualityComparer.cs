/*
 * Compares Speed values directly and hashes each by its integer value, so equal values always
 * share a hash.
 */
using System.Collections.Generic;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class SpeedEqualityComparer : IEqualityComparer<global::Wish.Speed>
    {

        public bool Equals(global::Wish.Speed x, global::Wish.Speed y)
        {
            return x == y;
        }

        public int GetHashCode(global::Wish.Speed x)
        {
            return (int)x;
        }
    }
}
