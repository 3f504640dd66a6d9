/*
 * Compares TileInfo values directly and hashes each by its integer value, so equal values always
 * share a hash.
 */
using System.Collections.Generic;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class TileInfoEqualityComparer : IEqualityComparer<global::Wish.TileInfo>
    {

        public bool Equals(global::Wish.TileInfo x, global::Wish.TileInfo y)
        {
            return x == y;
        }

        public int GetHashCode(global::Wish.TileInfo x)
        {
            return (int)x;
        }
    }
}
