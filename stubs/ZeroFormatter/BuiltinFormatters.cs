// Stand-in for the ZeroFormatter library: the built-in formatters (primitives, string, byte[], DateTime, enums, nullables, lists, arrays, dictionaries, key tuples).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using ZeroFormatter.Comparers;
using ZeroFormatter.Internal;

namespace ZeroFormatter.Formatters
{
    /// <summary>
    /// Finds the built-in formatter of a type that nobody registered. Layouts (little-endian):
    /// primitives at their natural width (bool 1 byte, DateTime 8 bytes of DateTime.ToBinary);
    /// string and byte[] as an Int32 length (-1 for null) and the bytes (UTF-8 for strings);
    /// enums as their underlying integer; T? as a presence byte and T; lists, arrays and
    /// dictionaries as Int32 byteSize (-1 for null), Int32 count, then the elements (key, value
    /// pairs for dictionaries); key tuples as their items in order.
    /// </summary>
    internal static class BuiltinFormatters
    {
        internal static Formatter<TTypeResolver, T> Create<TTypeResolver, T>()
            where TTypeResolver : ITypeResolver, new()
        {
            var formatter = CreatePrimitive<TTypeResolver>(typeof(T));
            if (formatter == null)
            {
                formatter = CreateGeneric(typeof(TTypeResolver), typeof(T));
            }
            return (Formatter<TTypeResolver, T>)formatter;
        }

        static object CreatePrimitive<TR>(Type type)
            where TR : ITypeResolver, new()
        {
            if (type == typeof(int)) return new PrimitiveFormatter<TR, int>(4, BinaryUtil.WriteInt32, BinaryUtil.ReadInt32);
            if (type == typeof(bool)) return new PrimitiveFormatter<TR, bool>(1, BinaryUtil.WriteBoolean, BinaryUtil.ReadBoolean);
            if (type == typeof(float)) return new PrimitiveFormatter<TR, float>(4, BinaryUtil.WriteSingle, BinaryUtil.ReadSingle);
            if (type == typeof(byte)) return new PrimitiveFormatter<TR, byte>(1, BinaryUtil.WriteByte, BinaryUtil.ReadByte);
            if (type == typeof(sbyte)) return new PrimitiveFormatter<TR, sbyte>(1, BinaryUtil.WriteSByte, BinaryUtil.ReadSByte);
            if (type == typeof(short)) return new PrimitiveFormatter<TR, short>(2, BinaryUtil.WriteInt16, BinaryUtil.ReadInt16);
            if (type == typeof(ushort)) return new PrimitiveFormatter<TR, ushort>(2, BinaryUtil.WriteUInt16, BinaryUtil.ReadUInt16);
            if (type == typeof(uint)) return new PrimitiveFormatter<TR, uint>(4, BinaryUtil.WriteUInt32, BinaryUtil.ReadUInt32);
            if (type == typeof(long)) return new PrimitiveFormatter<TR, long>(8, BinaryUtil.WriteInt64, BinaryUtil.ReadInt64);
            if (type == typeof(ulong)) return new PrimitiveFormatter<TR, ulong>(8, BinaryUtil.WriteUInt64, BinaryUtil.ReadUInt64);
            if (type == typeof(double)) return new PrimitiveFormatter<TR, double>(8, BinaryUtil.WriteDouble, BinaryUtil.ReadDouble);
            if (type == typeof(char))
            {
                return new PrimitiveFormatter<TR, char>(2,
                    (ref byte[] b, int o, char v) => BinaryUtil.WriteUInt16(ref b, o, v),
                    (ref byte[] b, int o) => (char)BinaryUtil.ReadUInt16(ref b, o));
            }
            // ZeroFormatter writes a DateTime as 12 bytes, the seconds and then the nanoseconds of
            // its UTC time. This stub writes the 8 bytes of ToBinary, which keep Kind, so the two
            // layouts cannot read each other.
            if (type == typeof(DateTime))
            {
                return new PrimitiveFormatter<TR, DateTime>(8,
                    (ref byte[] b, int o, DateTime v) => BinaryUtil.WriteInt64(ref b, o, v.ToBinary()),
                    (ref byte[] b, int o) => DateTime.FromBinary(BinaryUtil.ReadInt64(ref b, o)));
            }
            // ZeroFormatter gives a TimeSpan 12 bytes, the seconds and then the nanoseconds, while
            // this stub writes only the 8-byte tick count.
            if (type == typeof(TimeSpan))
            {
                return new PrimitiveFormatter<TR, TimeSpan>(8,
                    (ref byte[] b, int o, TimeSpan v) => BinaryUtil.WriteInt64(ref b, o, v.Ticks),
                    (ref byte[] b, int o) => new TimeSpan(BinaryUtil.ReadInt64(ref b, o)));
            }
            if (type == typeof(string)) return new StringFormatter<TR>();
            if (type == typeof(byte[])) return new ByteArrayFormatter<TR>();
            return null;
        }

        static object CreateGeneric(Type resolver, Type type)
        {
            if (type.IsEnum)
            {
                return Activator.CreateInstance(typeof(EnumFormatter<,>).MakeGenericType(resolver, type));
            }
            if (type.IsArray)
            {
                if (type.GetArrayRank() != 1)
                {
                    return null;
                }
                return Invoke("CreateArray", resolver, type.GetElementType());
            }
            if (!type.IsGenericType)
            {
                return null;
            }
            var definition = type.GetGenericTypeDefinition();
            var arguments = type.GetGenericArguments();
            if (definition == typeof(Nullable<>))
            {
                // A null inner formatter makes the nullable one use the formatter registered for T when it runs.
                return Activator.CreateInstance(typeof(NullableStructFormatter<,>).MakeGenericType(resolver, arguments[0]), new object[] { null });
            }
            if (definition == typeof(List<>))
            {
                return Invoke("CreateNewCollection", resolver, arguments[0], type);
            }
            if (definition == typeof(IList<>) || definition == typeof(ICollection<>) || definition == typeof(IEnumerable<>)
                || definition == typeof(IReadOnlyList<>) || definition == typeof(IReadOnlyCollection<>))
            {
                return Invoke("CreateTrackedList", resolver, type, arguments[0]);
            }
            if (definition == typeof(Dictionary<,>) || definition == typeof(IDictionary<,>) || definition == typeof(IReadOnlyDictionary<,>))
            {
                return Invoke("CreateDictionary", resolver, type, arguments[0], arguments[1]);
            }
            if (definition == typeof(KeyTuple<,>))
            {
                return Activator.CreateInstance(typeof(KeyTupleFormatter<,,>).MakeGenericType(resolver, arguments[0], arguments[1]));
            }
            if (definition == typeof(KeyTuple<,,>))
            {
                return Activator.CreateInstance(typeof(KeyTupleFormatter<,,,>).MakeGenericType(resolver, arguments[0], arguments[1], arguments[2]));
            }
            return null;
        }

        static object Invoke(string method, params Type[] typeArguments)
        {
            var info = typeof(BuiltinFormatters).GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic);
            return info.MakeGenericMethod(typeArguments).Invoke(null, null);
        }

        internal static Formatter<TTypeResolver, TElement[]> CreateArray<TTypeResolver, TElement>()
            where TTypeResolver : ITypeResolver, new()
        {
            return new CollectionFormatter<TTypeResolver, TElement, TElement[]>((items, tracker) => items.ToArray());
        }

        /// <summary>A concrete collection, rebuilt with new() and Add.</summary>
        internal static Formatter<TTypeResolver, TCollection> CreateNewCollection<TTypeResolver, TElement, TCollection>()
            where TTypeResolver : ITypeResolver, new()
            where TCollection : class, ICollection<TElement>, new()
        {
            return new CollectionFormatter<TTypeResolver, TElement, TCollection>((items, tracker) =>
            {
                var collection = new TCollection();
                var list = collection as List<TElement>;
                if (list != null)
                {
                    list.Capacity = items.Count;
                }
                foreach (var item in items)
                {
                    collection.Add(item);
                }
                return collection;
            });
        }

        /// <summary>A list interface, read back as a list that marks the owner's tracker dirty when changed.</summary>
        internal static Formatter<TTypeResolver, TInterface> CreateTrackedList<TTypeResolver, TInterface, TElement>()
            where TTypeResolver : ITypeResolver, new()
            where TInterface : class, IEnumerable<TElement>
        {
            return new CollectionFormatter<TTypeResolver, TElement, TInterface>((items, tracker) => (TInterface)(object)new TrackedList<TElement>(items, tracker));
        }

        internal static Formatter<TTypeResolver, TDictionary> CreateDictionary<TTypeResolver, TDictionary, TKey, TValue>()
            where TTypeResolver : ITypeResolver, new()
            where TDictionary : class, IEnumerable<KeyValuePair<TKey, TValue>>
        {
            return new DictionaryFormatter<TTypeResolver, TDictionary, TKey, TValue>(dictionary => (TDictionary)(object)dictionary);
        }
    }

    internal delegate int ValueWriter<T>(ref byte[] bytes, int offset, T value);

    internal delegate T ValueReader<T>(ref byte[] bytes, int offset);

    /// <summary>A fixed-width value written by one BinaryUtil helper.</summary>
    internal sealed class PrimitiveFormatter<TTypeResolver, T> : Formatter<TTypeResolver, T>
        where TTypeResolver : ITypeResolver, new()
    {
        readonly int length;
        readonly ValueWriter<T> write;
        readonly ValueReader<T> read;

        internal PrimitiveFormatter(int length, ValueWriter<T> write, ValueReader<T> read)
        {
            this.length = length;
            this.write = write;
            this.read = read;
        }

        public override bool NoUseDirtyTracker
        {
            get { return true; }
        }

        public override int? GetLength()
        {
            return length;
        }

        public override int Serialize(ref byte[] bytes, int offset, T value)
        {
            return write(ref bytes, offset, value);
        }

        public override T Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = length;
            return read(ref bytes, offset);
        }
    }

    /// <summary>Int32 byte length (-1 for null), then the UTF-8 bytes.</summary>
    internal sealed class StringFormatter<TTypeResolver> : Formatter<TTypeResolver, string>
        where TTypeResolver : ITypeResolver, new()
    {
        public override bool NoUseDirtyTracker
        {
            get { return true; }
        }

        public override int? GetLength()
        {
            return null;
        }

        public override int Serialize(ref byte[] bytes, int offset, string value)
        {
            if (value == null)
            {
                return BinaryUtil.WriteInt32(ref bytes, offset, -1);
            }
            var length = Encoding.UTF8.GetByteCount(value);
            BinaryUtil.EnsureCapacity(ref bytes, offset, 4 + length);
            BinaryUtil.WriteInt32(ref bytes, offset, length);
            Encoding.UTF8.GetBytes(value, 0, value.Length, bytes, offset + 4);
            return 4 + length;
        }

        public override string Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            var length = BinaryUtil.ReadInt32(ref bytes, offset);
            if (length == -1)
            {
                byteSize = 4;
                return null;
            }
            byteSize = 4 + length;
            return Encoding.UTF8.GetString(bytes, offset + 4, length);
        }
    }

    /// <summary>Int32 length (-1 for null), then the bytes.</summary>
    internal sealed class ByteArrayFormatter<TTypeResolver> : Formatter<TTypeResolver, byte[]>
        where TTypeResolver : ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return null;
        }

        public override int Serialize(ref byte[] bytes, int offset, byte[] value)
        {
            if (value == null)
            {
                return BinaryUtil.WriteInt32(ref bytes, offset, -1);
            }
            BinaryUtil.EnsureCapacity(ref bytes, offset, 4 + value.Length);
            BinaryUtil.WriteInt32(ref bytes, offset, value.Length);
            Buffer.BlockCopy(value, 0, bytes, offset + 4, value.Length);
            return 4 + value.Length;
        }

        public override byte[] Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            var length = BinaryUtil.ReadInt32(ref bytes, offset);
            if (length == -1)
            {
                byteSize = 4;
                return null;
            }
            byteSize = 4 + length;
            var value = new byte[length];
            Buffer.BlockCopy(bytes, offset + 4, value, 0, length);
            return value;
        }
    }

    /// <summary>An enum as its underlying integer, at that integer's width.</summary>
    internal sealed class EnumFormatter<TTypeResolver, T> : Formatter<TTypeResolver, T>
        where TTypeResolver : ITypeResolver, new()
        where T : struct, Enum
    {
        static readonly int Width = Unsafe.SizeOf<T>();

        public override bool NoUseDirtyTracker
        {
            get { return true; }
        }

        public override int? GetLength()
        {
            return Width;
        }

        public override int Serialize(ref byte[] bytes, int offset, T value)
        {
            switch (Width)
            {
                case 1:
                    return BinaryUtil.WriteByte(ref bytes, offset, Unsafe.As<T, byte>(ref value));
                case 2:
                    return BinaryUtil.WriteInt16(ref bytes, offset, Unsafe.As<T, short>(ref value));
                case 4:
                    return BinaryUtil.WriteInt32(ref bytes, offset, Unsafe.As<T, int>(ref value));
                default:
                    return BinaryUtil.WriteInt64(ref bytes, offset, Unsafe.As<T, long>(ref value));
            }
        }

        public override T Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = Width;
            switch (Width)
            {
                case 1:
                    var b = BinaryUtil.ReadByte(ref bytes, offset);
                    return Unsafe.As<byte, T>(ref b);
                case 2:
                    var s = BinaryUtil.ReadInt16(ref bytes, offset);
                    return Unsafe.As<short, T>(ref s);
                case 4:
                    var i = BinaryUtil.ReadInt32(ref bytes, offset);
                    return Unsafe.As<int, T>(ref i);
                default:
                    var l = BinaryUtil.ReadInt64(ref bytes, offset);
                    return Unsafe.As<long, T>(ref l);
            }
        }
    }

    /// <summary>Int32 byteSize (-1 for null), Int32 count, then each element through its formatter.</summary>
    internal sealed class CollectionFormatter<TTypeResolver, TElement, TCollection> : Formatter<TTypeResolver, TCollection>
        where TTypeResolver : ITypeResolver, new()
        where TCollection : class, IEnumerable<TElement>
    {
        readonly Func<List<TElement>, DirtyTracker, TCollection> build;

        internal CollectionFormatter(Func<List<TElement>, DirtyTracker, TCollection> build)
        {
            this.build = build;
        }

        public override int? GetLength()
        {
            return null;
        }

        public override int Serialize(ref byte[] bytes, int offset, TCollection value)
        {
            if (value == null)
            {
                return BinaryUtil.WriteInt32(ref bytes, offset, -1);
            }
            var element = Formatter<TTypeResolver, TElement>.Default;
            var startOffset = offset;
            BinaryUtil.EnsureCapacity(ref bytes, offset, 8);
            offset += 8;
            var count = 0;
            foreach (var item in value)
            {
                offset += element.Serialize(ref bytes, offset, item);
                count++;
            }
            BinaryUtil.WriteInt32(ref bytes, startOffset, offset - startOffset);
            BinaryUtil.WriteInt32(ref bytes, startOffset + 4, count);
            return offset - startOffset;
        }

        /// <summary>
        /// ZeroFormatter reads lists lazily, going into the buffer only as elements are asked for.
        /// This stub builds every element at once, so later changes to bytes do not show in the
        /// result.
        /// </summary>
        public override TCollection Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = BinaryUtil.ReadInt32(ref bytes, offset);
            if (byteSize == -1)
            {
                byteSize = 4;
                return null;
            }
            var element = Formatter<TTypeResolver, TElement>.Default;
            var count = BinaryUtil.ReadInt32(ref bytes, offset + 4);
            var items = new List<TElement>(count);
            var position = offset + 8;
            for (var i = 0; i < count; i++)
            {
                int size;
                items.Add(element.Deserialize(ref bytes, position, tracker, out size));
                position += size;
            }
            return build(items, tracker);
        }
    }

    /// <summary>Int32 byteSize (-1 for null), Int32 count, then key and value of each entry.</summary>
    internal sealed class DictionaryFormatter<TTypeResolver, TDictionary, TKey, TValue> : Formatter<TTypeResolver, TDictionary>
        where TTypeResolver : ITypeResolver, new()
        where TDictionary : class, IEnumerable<KeyValuePair<TKey, TValue>>
    {
        readonly Func<Dictionary<TKey, TValue>, TDictionary> build;

        internal DictionaryFormatter(Func<Dictionary<TKey, TValue>, TDictionary> build)
        {
            this.build = build;
        }

        public override int? GetLength()
        {
            return null;
        }

        public override int Serialize(ref byte[] bytes, int offset, TDictionary value)
        {
            if (value == null)
            {
                return BinaryUtil.WriteInt32(ref bytes, offset, -1);
            }
            var keyFormatter = Formatter<TTypeResolver, TKey>.Default;
            var valueFormatter = Formatter<TTypeResolver, TValue>.Default;
            var startOffset = offset;
            BinaryUtil.EnsureCapacity(ref bytes, offset, 8);
            offset += 8;
            var count = 0;
            foreach (var pair in value)
            {
                offset += keyFormatter.Serialize(ref bytes, offset, pair.Key);
                offset += valueFormatter.Serialize(ref bytes, offset, pair.Value);
                count++;
            }
            BinaryUtil.WriteInt32(ref bytes, startOffset, offset - startOffset);
            BinaryUtil.WriteInt32(ref bytes, startOffset + 4, count);
            return offset - startOffset;
        }

        /// <summary>
        /// ZeroFormatter also reads dictionaries lazily out of the buffer, but here all entries are
        /// read at once into a new Dictionary.
        /// </summary>
        public override TDictionary Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            byteSize = BinaryUtil.ReadInt32(ref bytes, offset);
            if (byteSize == -1)
            {
                byteSize = 4;
                return null;
            }
            var keyFormatter = Formatter<TTypeResolver, TKey>.Default;
            var valueFormatter = Formatter<TTypeResolver, TValue>.Default;
            var count = BinaryUtil.ReadInt32(ref bytes, offset + 4);
            var dictionary = new Dictionary<TKey, TValue>(count, ZeroFormatterEqualityComparer<TKey>.Default);
            var position = offset + 8;
            for (var i = 0; i < count; i++)
            {
                int size;
                var key = keyFormatter.Deserialize(ref bytes, position, tracker, out size);
                position += size;
                var item = valueFormatter.Deserialize(ref bytes, position, tracker, out size);
                position += size;
                dictionary[key] = item;
            }
            return build(dictionary);
        }
    }

    /// <summary>Item1 then Item2.</summary>
    internal sealed class KeyTupleFormatter<TTypeResolver, T1, T2> : Formatter<TTypeResolver, KeyTuple<T1, T2>>
        where TTypeResolver : ITypeResolver, new()
    {
        public override bool NoUseDirtyTracker
        {
            get { return Formatter<TTypeResolver, T1>.Default.NoUseDirtyTracker && Formatter<TTypeResolver, T2>.Default.NoUseDirtyTracker; }
        }

        public override int? GetLength()
        {
            var length1 = Formatter<TTypeResolver, T1>.Default.GetLength();
            var length2 = Formatter<TTypeResolver, T2>.Default.GetLength();
            return length1.HasValue && length2.HasValue ? length1.Value + length2.Value : (int?)null;
        }

        public override int Serialize(ref byte[] bytes, int offset, KeyTuple<T1, T2> value)
        {
            var startOffset = offset;
            offset += Formatter<TTypeResolver, T1>.Default.Serialize(ref bytes, offset, value.Item1);
            offset += Formatter<TTypeResolver, T2>.Default.Serialize(ref bytes, offset, value.Item2);
            return offset - startOffset;
        }

        public override KeyTuple<T1, T2> Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            int size;
            var item1 = Formatter<TTypeResolver, T1>.Default.Deserialize(ref bytes, offset, tracker, out size);
            byteSize = size;
            var item2 = Formatter<TTypeResolver, T2>.Default.Deserialize(ref bytes, offset + byteSize, tracker, out size);
            byteSize += size;
            return new KeyTuple<T1, T2>(item1, item2);
        }
    }

    /// <summary>Item1, Item2, then Item3.</summary>
    internal sealed class KeyTupleFormatter<TTypeResolver, T1, T2, T3> : Formatter<TTypeResolver, KeyTuple<T1, T2, T3>>
        where TTypeResolver : ITypeResolver, new()
    {
        public override bool NoUseDirtyTracker
        {
            get
            {
                return Formatter<TTypeResolver, T1>.Default.NoUseDirtyTracker && Formatter<TTypeResolver, T2>.Default.NoUseDirtyTracker
                    && Formatter<TTypeResolver, T3>.Default.NoUseDirtyTracker;
            }
        }

        public override int? GetLength()
        {
            var length1 = Formatter<TTypeResolver, T1>.Default.GetLength();
            var length2 = Formatter<TTypeResolver, T2>.Default.GetLength();
            var length3 = Formatter<TTypeResolver, T3>.Default.GetLength();
            return length1.HasValue && length2.HasValue && length3.HasValue ? length1.Value + length2.Value + length3.Value : (int?)null;
        }

        public override int Serialize(ref byte[] bytes, int offset, KeyTuple<T1, T2, T3> value)
        {
            var startOffset = offset;
            offset += Formatter<TTypeResolver, T1>.Default.Serialize(ref bytes, offset, value.Item1);
            offset += Formatter<TTypeResolver, T2>.Default.Serialize(ref bytes, offset, value.Item2);
            offset += Formatter<TTypeResolver, T3>.Default.Serialize(ref bytes, offset, value.Item3);
            return offset - startOffset;
        }

        public override KeyTuple<T1, T2, T3> Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            int size;
            var item1 = Formatter<TTypeResolver, T1>.Default.Deserialize(ref bytes, offset, tracker, out size);
            byteSize = size;
            var item2 = Formatter<TTypeResolver, T2>.Default.Deserialize(ref bytes, offset + byteSize, tracker, out size);
            byteSize += size;
            var item3 = Formatter<TTypeResolver, T3>.Default.Deserialize(ref bytes, offset + byteSize, tracker, out size);
            byteSize += size;
            return new KeyTuple<T1, T2, T3>(item1, item2, item3);
        }
    }

    /// <summary>Stands in for a type that has no formatter: using it throws, naming the type.</summary>
    internal sealed class UnregisteredFormatter<TTypeResolver, T> : Formatter<TTypeResolver, T>
        where TTypeResolver : ITypeResolver, new()
    {
        public override int? GetLength()
        {
            return null;
        }

        public override int Serialize(ref byte[] bytes, int offset, T value)
        {
            throw Missing();
        }

        public override T Deserialize(ref byte[] bytes, int offset, DirtyTracker tracker, out int byteSize)
        {
            throw Missing();
        }

        static InvalidOperationException Missing()
        {
            return new InvalidOperationException("ZeroFormatter has no formatter for " + typeof(T).FullName + " (resolver "
                + typeof(TTypeResolver).Name + "); register one with Formatter<" + typeof(TTypeResolver).Name + ", " + typeof(T).Name
                + ">.Register, as ZeroFormatterInitializer.Register does for the game's types.");
        }
    }
}
