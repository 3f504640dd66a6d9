// Stand-in for Forge networking: BMSByte, a growable byte buffer with a read start index.
using System;

namespace BeardedManStudios.Forge.Networking
{
	public partial class BMSByte
	{
		public byte[] byteArr = new byte[0];
		private int index;

		/// <summary>Bytes from the start index to the end of the data.</summary>
		public int Size { get; private set; }

		public int StartIndex(int offset = 0) { return index + offset; }

		public void MoveStartIndex(int moveValue)
		{
			index += moveValue;
			Size -= moveValue;
		}

		public BMSByte Clone(byte[] data) { return Clone(data, 0); }

		public BMSByte Clone(byte[] data, int offset)
		{
			Clear();
			byteArr = new byte[data.Length - offset];
			Buffer.BlockCopy(data, offset, byteArr, 0, byteArr.Length);
			Size = byteArr.Length;
			return this;
		}

		public void Clear() { Clear(true); }

		public void Clear(bool resetStart)
		{
			if (resetStart)
				index = 0;
			Size = 0;
		}

		public void Append(byte[] data) { Append(data, 0, data.Length); }

		internal void Append(byte[] data, int offset, int count)
		{
			int end = index + Size;
			if (end + count > byteArr.Length)
				Array.Resize(ref byteArr, Math.Max(byteArr.Length * 2, end + count));
			Buffer.BlockCopy(data, offset, byteArr, end, count);
			Size += count;
		}

		/// <summary>A copy of the bytes from the start index on.</summary>
		public byte[] CompressBytes()
		{
			byte[] result = new byte[Size];
			Buffer.BlockCopy(byteArr, index, result, 0, Size);
			return result;
		}
	}
}
