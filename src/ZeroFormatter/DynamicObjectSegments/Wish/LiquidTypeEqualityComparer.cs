/*
 * Compares LiquidType values directly and hashes each by its integer value, so equal values always
 * hash the same.
 */
using System.Collections.Generic;

namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class LiquidTypeEqualityComparer : IEqualityComparer<global::Wish.LiquidType>
    {

        public bool Equals(global::Wish.LiquidType x, global::Wish.LiquidType y)
        {
            return x == y;
        }

        public int GetHashCode(global::Wish.LiquidType x)
        {
            return (int)x;
        }
    }
}
