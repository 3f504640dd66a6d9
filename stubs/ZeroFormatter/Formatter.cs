// Stand-in for the ZeroFormatter library: Formatter<TTypeResolver, T> with its per-type registry, the registration helpers, and the resolvers.
using System;
using System.Collections.Generic;
using ZeroFormatter.Internal;

namespace ZeroFormatter.Formatters
{
    /// <summary>Chooses a family of formatters; Formatter&lt;TTypeResolver, T&gt; keeps one registry per resolver.</summary>
    public interface ITypeResolver
    {
    }

    /// <summary>The resolver the serializer uses: the registered formatters, then the built-in ones.</summary>
    public class DefaultResolver : ITypeResolver
    {
    }

    /// <summary>
    /// Writes and reads one type. Serialize writes at offset (growing bytes as needed) and returns
    /// the byte count; Deserialize reads at offset and reports the byte count it consumed.
    /// </summary>
    public abstract class Formatter<TTypeResolver, T>
        where TTypeResolver : ITypeResolver, new()
    {
        static Formatter<TTypeResolver, T> current;

        /// <summary>
        /// The registered formatter for T; else a built-in one (primitives, string, byte[], DateTime,
        /// enums, nullables, lists, arrays, dictionaries, key tuples); else one that throws on use,
        /// naming the type, until a formatter is registered.
        /// </summary>
        public static Formatter<TTypeResolver, T> Default
        {
            get
            {
                var formatter = current;
                if (formatter != null)
                {
                    return formatter;
                }
                formatter = BuiltinFormatters.Create<TTypeResolver, T>();
                if (formatter != null)
                {
                    current = formatter;
                    return formatter;
                }
                return new UnregisteredFormatter<TTypeResolver, T>();
            }
        }

        /// <summary>Makes formatter the one used for T from now on.</summary>
        public static void Register(Formatter<TTypeResolver, T> formatter)
        {
            if (formatter == null)
            {
                throw new ArgumentNullException(nameof(formatter));
            }
            current = formatter;
        }

        /// <summary>The fixed byte size of every value, or null when the size varies.</summary>
        public abstract int? GetLength();

        public abstract int Serialize(ref byte[] bytes, int offset, T value);

        public abstract T Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize);

        /// <summary>True when a read value cannot change behind the formatter's back (immutable values).</summary>
        public virtual bool NoUseDirtyTracker
        {
            get { return false; }
        }
    }

    /// <summary>Registers the formatters of generic shapes (lists, collections, dictionaries, key tuples).</summary>
    public static class Formatter
    {
        /// <summary>Registers the formatter of IList&lt;T&gt;: a count-prefixed list that marks its owner dirty when changed.</summary>
        public static void RegisterList<TTypeResolver, T>()
            where TTypeResolver : ITypeResolver, new()
        {
            Formatter<TTypeResolver, IList<T>>.Register(BuiltinFormatters.CreateTrackedList<TTypeResolver, IList<T>, T>());
        }

        /// <summary>Registers the formatter of a concrete collection type, rebuilt with new() and Add.</summary>
        public static void RegisterCollection<TTypeResolver, TElement, TCollection>()
            where TTypeResolver : ITypeResolver, new()
            where TCollection : class, ICollection<TElement>, new()
        {
            Formatter<TTypeResolver, TCollection>.Register(BuiltinFormatters.CreateNewCollection<TTypeResolver, TElement, TCollection>());
        }

        /// <summary>Registers the formatters of Dictionary&lt;TKey, TValue&gt; and IDictionary&lt;TKey, TValue&gt;.</summary>
        public static void RegisterDictionary<TTypeResolver, TKey, TValue>()
            where TTypeResolver : ITypeResolver, new()
        {
            Formatter<TTypeResolver, Dictionary<TKey, TValue>>.Register(BuiltinFormatters.CreateDictionary<TTypeResolver, Dictionary<TKey, TValue>, TKey, TValue>());
            Formatter<TTypeResolver, IDictionary<TKey, TValue>>.Register(BuiltinFormatters.CreateDictionary<TTypeResolver, IDictionary<TKey, TValue>, TKey, TValue>());
        }

        public static void RegisterKeyTuple<TTypeResolver, T1, T2>()
            where TTypeResolver : ITypeResolver, new()
        {
            Formatter<TTypeResolver, KeyTuple<T1, T2>>.Register(new KeyTupleFormatter<TTypeResolver, T1, T2>());
        }

        public static void RegisterKeyTuple<TTypeResolver, T1, T2, T3>()
            where TTypeResolver : ITypeResolver, new()
        {
            Formatter<TTypeResolver, KeyTuple<T1, T2, T3>>.Register(new KeyTupleFormatter<TTypeResolver, T1, T2, T3>());
        }
    }

    /// <summary>
    /// T? as a presence byte followed by T. When T has a fixed size the null form reserves it too,
    /// so every value takes 1 + size bytes.
    /// </summary>
    public class NullableStructFormatter<TTypeResolver, T> : Formatter<TTypeResolver, T?>
        where TTypeResolver : ITypeResolver, new()
        where T : struct
    {
        readonly Formatter<TTypeResolver, T> innerFormatter;

        /// <summary>innerFormatter writes the value; null means the one registered for T at the time of use.</summary>
        public NullableStructFormatter(Formatter<TTypeResolver, T> innerFormatter)
        {
            this.innerFormatter = innerFormatter;
        }

        Formatter<TTypeResolver, T> Inner
        {
            get { return innerFormatter ?? Formatter<TTypeResolver, T>.Default; }
        }

        public override bool NoUseDirtyTracker
        {
            get { return Inner.NoUseDirtyTracker; }
        }

        public override int? GetLength()
        {
            var length = Inner.GetLength();
            return length.HasValue ? 1 + length.Value : (int?)null;
        }

        public override int Serialize(ref byte[] bytes, int offset, T? value)
        {
            var inner = Inner;
            var length = inner.GetLength();
            BinaryUtil.WriteBoolean(ref bytes, offset, value.HasValue);
            if (value.HasValue)
            {
                return 1 + inner.Serialize(ref bytes, offset + 1, value.Value);
            }
            if (length.HasValue)
            {
                BinaryUtil.EnsureCapacity(ref bytes, offset + 1, length.Value);
                Array.Clear(bytes, offset + 1, length.Value);
                return 1 + length.Value;
            }
            return 1;
        }

        public override T? Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            var inner = Inner;
            if (!BinaryUtil.ReadBoolean(ref bytes, offset))
            {
                var length = inner.GetLength();
                byteSize = 1 + (length ?? 0);
                return null;
            }
            int size;
            var value = inner.Deserialize(ref bytes, offset + 1, tracker, out size);
            byteSize = 1 + size;
            return value;
        }
    }
}
