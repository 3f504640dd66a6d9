// Stand-in for the ZeroFormatter library: the registry of key comparers and the comparer of nullable keys.
using System.Collections.Generic;

namespace ZeroFormatter.Comparers
{
    /// <summary>
    /// The comparer the library uses for T as a dictionary key: the one registered, else the
    /// runtime's default comparer.
    /// </summary>
    public static class ZeroFormatterEqualityComparer<T>
    {
        static IEqualityComparer<T> registered;

        public static void Register(IEqualityComparer<T> comparer)
        {
            registered = comparer;
        }

        internal static IEqualityComparer<T> Default
        {
            get { return registered ?? EqualityComparer<T>.Default; }
        }
    }

    /// <summary>
    /// Two nulls are equal; a null and a value are not; two values compare with the comparer
    /// registered for T.
    /// </summary>
    public class NullableEqualityComparer<T> : IEqualityComparer<T?> where T : struct
    {
        public bool Equals(T? x, T? y)
        {
            if (!x.HasValue)
            {
                return !y.HasValue;
            }
            if (!y.HasValue)
            {
                return false;
            }
            return ZeroFormatterEqualityComparer<T>.Default.Equals(x.Value, y.Value);
        }

        public int GetHashCode(T? obj)
        {
            return obj.HasValue ? ZeroFormatterEqualityComparer<T>.Default.GetHashCode(obj.Value) : 0;
        }
    }
}
