// Stand-in for Steamworks.NET: Callback (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Steamworks
{
	public sealed partial class Callback<T>
	{
		public delegate void DispatchDelegate(T param);
		public static Callback<T> Create(DispatchDelegate func) { throw new System.NotImplementedException(); }
	}
}
