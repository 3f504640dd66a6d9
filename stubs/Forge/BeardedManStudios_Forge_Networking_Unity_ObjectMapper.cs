// Stand-in for Forge networking: ObjectMapper, writing values to a BMSByte and reading them back in order.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace BeardedManStudios.Forge.Networking.Unity
{
	public partial class ObjectMapper
	{
		private static ObjectMapper instance;
		public static ObjectMapper Instance { get { return instance ?? (instance = new ObjectMapper()); } }

		public void MapBytes(BMSByte bytes, params object[] args)
		{
			foreach (object value in args)
				Write(bytes, value);
		}

		public T Map<T>(BMSByte stream) { return (T)Read(typeof(T), stream); }

		private static void Write(BMSByte bytes, object value)
		{
			switch (value)
			{
				case null: throw new ArgumentNullException(nameof(value));
				case string s: WriteArray(bytes, Encoding.UTF8.GetBytes(s)); break;
				case byte[] a: WriteArray(bytes, a); break;
				case bool b: bytes.Append(new[] { (byte)(b ? 1 : 0) }); break;
				case byte b: bytes.Append(new[] { b }); break;
				case sbyte b: bytes.Append(new[] { (byte)b }); break;
				case char c: bytes.Append(BitConverter.GetBytes(c)); break;
				case short n: bytes.Append(BitConverter.GetBytes(n)); break;
				case ushort n: bytes.Append(BitConverter.GetBytes(n)); break;
				case int n: bytes.Append(BitConverter.GetBytes(n)); break;
				case uint n: bytes.Append(BitConverter.GetBytes(n)); break;
				case long n: bytes.Append(BitConverter.GetBytes(n)); break;
				case ulong n: bytes.Append(BitConverter.GetBytes(n)); break;
				case float n: bytes.Append(BitConverter.GetBytes(n)); break;
				case double n: bytes.Append(BitConverter.GetBytes(n)); break;
				case Enum e: Write(bytes, Convert.ChangeType(e, Enum.GetUnderlyingType(e.GetType()))); break;
				case Vector2 v: bytes.Append(Raw(v)); break;
				case Vector3 v: bytes.Append(Raw(v)); break;
				case Vector4 v: bytes.Append(Raw(v)); break;
				case Quaternion v: bytes.Append(Raw(v)); break;
				case Color v: bytes.Append(Raw(v)); break;
				// Any other type throws here, a BMSByte argument too, which Forge's own
				// ObjectMapper writes into the data.
				default: throw new NotSupportedException("ObjectMapper cannot map " + value.GetType());
			}
		}

		private static object Read(Type type, BMSByte stream)
		{
			if (type.IsEnum)
				return Enum.ToObject(type, Read(Enum.GetUnderlyingType(type), stream));
			if (type == typeof(string))
				return Encoding.UTF8.GetString(ReadArray(stream));
			if (type == typeof(byte[]))
				return ReadArray(stream);
			if (type == typeof(bool)) return Take(stream, 1)[0] != 0;
			if (type == typeof(byte)) return Take(stream, 1)[0];
			if (type == typeof(sbyte)) return (sbyte)Take(stream, 1)[0];
			if (type == typeof(char)) return BitConverter.ToChar(Take(stream, 2), 0);
			if (type == typeof(short)) return BitConverter.ToInt16(Take(stream, 2), 0);
			if (type == typeof(ushort)) return BitConverter.ToUInt16(Take(stream, 2), 0);
			if (type == typeof(int)) return BitConverter.ToInt32(Take(stream, 4), 0);
			if (type == typeof(uint)) return BitConverter.ToUInt32(Take(stream, 4), 0);
			if (type == typeof(long)) return BitConverter.ToInt64(Take(stream, 8), 0);
			if (type == typeof(ulong)) return BitConverter.ToUInt64(Take(stream, 8), 0);
			if (type == typeof(float)) return BitConverter.ToSingle(Take(stream, 4), 0);
			if (type == typeof(double)) return BitConverter.ToDouble(Take(stream, 8), 0);
			if (type == typeof(Vector2)) return FromRaw<Vector2>(stream);
			if (type == typeof(Vector3)) return FromRaw<Vector3>(stream);
			if (type == typeof(Vector4)) return FromRaw<Vector4>(stream);
			if (type == typeof(Quaternion)) return FromRaw<Quaternion>(stream);
			if (type == typeof(Color)) return FromRaw<Color>(stream);
			throw new NotSupportedException("ObjectMapper cannot map " + type);
		}

		private static void WriteArray(BMSByte bytes, byte[] data)
		{
			bytes.Append(BitConverter.GetBytes(data.Length));
			bytes.Append(data);
		}

		private static byte[] ReadArray(BMSByte stream)
		{
			return Take(stream, BitConverter.ToInt32(Take(stream, 4), 0));
		}

		private static byte[] Take(BMSByte stream, int count)
		{
			if (count > stream.Size)
				throw new IndexOutOfRangeException("ObjectMapper read past the end of the data");
			byte[] result = new byte[count];
			Buffer.BlockCopy(stream.byteArr, stream.StartIndex(), result, 0, count);
			stream.MoveStartIndex(count);
			return result;
		}

		// The engine's value types are plain structs of floats: their bytes are copied as they are.
		private static byte[] Raw<T>(T value) where T : struct
		{
			return MemoryMarshal.AsBytes(MemoryMarshal.CreateSpan(ref value, 1)).ToArray();
		}

		private static T FromRaw<T>(BMSByte stream) where T : struct
		{
			return MemoryMarshal.Read<T>(Take(stream, System.Runtime.CompilerServices.Unsafe.SizeOf<T>()));
		}
	}
}
