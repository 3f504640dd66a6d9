// Stand-in for Forge networking: BMSByte (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace BeardedManStudios.Forge.Networking
{
	public partial class BMSByte
	{
		public byte[] byteArr;
		public virtual int StartIndex(int offset = 0) { throw new System.NotImplementedException(); }
		public virtual void MoveStartIndex(int moveValue) { throw new System.NotImplementedException(); }
		public virtual BMSByte Clone(byte[] data) { throw new System.NotImplementedException(); }
		public virtual BMSByte Clone(byte[] data, int offset) { throw new System.NotImplementedException(); }
		public virtual void Clear() { throw new System.NotImplementedException(); }
		public virtual void Clear(bool resetStart) { throw new System.NotImplementedException(); }
		public virtual void Append(byte[] data) { throw new System.NotImplementedException(); }
	}
}
