// Stand-in for the ZeroFormatter library: KeyTuple, the value tuples used as dictionary keys.
using System.Collections.Generic;

namespace ZeroFormatter
{
    /// <summary>Two values compared by value, for use as a dictionary key.</summary>
    public struct KeyTuple<T1, T2>
    {
        readonly T1 item1;
        readonly T2 item2;

        public KeyTuple(T1 item1, T2 item2)
        {
            this.item1 = item1;
            this.item2 = item2;
        }

        public T1 Item1
        {
            get { return item1; }
        }

        public T2 Item2
        {
            get { return item2; }
        }

        public override bool Equals(object obj)
        {
            if (!(obj is KeyTuple<T1, T2>))
            {
                return false;
            }
            var other = (KeyTuple<T1, T2>)obj;
            return EqualityComparer<T1>.Default.Equals(item1, other.item1)
                && EqualityComparer<T2>.Default.Equals(item2, other.item2);
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(item1, item2);
        }

        public override string ToString()
        {
            return "(" + item1 + ", " + item2 + ")";
        }
    }

    /// <summary>Three values compared by value, for use as a dictionary key.</summary>
    public struct KeyTuple<T1, T2, T3>
    {
        readonly T1 item1;
        readonly T2 item2;
        readonly T3 item3;

        public KeyTuple(T1 item1, T2 item2, T3 item3)
        {
            this.item1 = item1;
            this.item2 = item2;
            this.item3 = item3;
        }

        // The game reads the parts of a three-part key only through its formatter.
        internal T1 Item1
        {
            // Item1 to Item3 are public in ZeroFormatter, but internal in this stub, so only code
            // in this assembly can read them.
            get { return item1; }
        }

        internal T2 Item2
        {
            get { return item2; }
        }

        internal T3 Item3
        {
            get { return item3; }
        }

        public override bool Equals(object obj)
        {
            if (!(obj is KeyTuple<T1, T2, T3>))
            {
                return false;
            }
            var other = (KeyTuple<T1, T2, T3>)obj;
            return EqualityComparer<T1>.Default.Equals(item1, other.item1)
                && EqualityComparer<T2>.Default.Equals(item2, other.item2)
                && EqualityComparer<T3>.Default.Equals(item3, other.item3);
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(item1, item2, item3);
        }

        public override string ToString()
        {
            return "(" + item1 + ", " + item2 + ", " + item3 + ")";
        }
    }
}
