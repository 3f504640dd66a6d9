/*
 * Compares FarmingTileInfo values directly and hashes each by its integer value, so equal values
 * always share a hash.
 */
using System.Collections.Generic;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class FarmingTileInfoEqualityComparer : IEqualityComparer<global::Wish.FarmingTileInfo>
    {

        public bool Equals(global::Wish.FarmingTileInfo x, global::Wish.FarmingTileInfo y)
        {
            return x == y;
        }

        public int GetHashCode(global::Wish.FarmingTileInfo x)
        {
            return (int)x;
        }
    }
}
