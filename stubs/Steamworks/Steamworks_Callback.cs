// Stand-in for Steamworks.NET: Callback<T>; no Steam client sends callbacks, so only a test's Raise calls the handlers
// (of the callbacks still referenced, as Steamworks.NET drops collected ones).
using System;
using System.Collections.Generic;

namespace Steamworks
{
	public sealed partial class Callback<T>
	{
		public delegate void DispatchDelegate(T param);

		static readonly List<WeakReference<Callback<T>>> registered = new List<WeakReference<Callback<T>>>();
		readonly DispatchDelegate func;

		Callback(DispatchDelegate func)
		{
			this.func = func;
		}

		public static Callback<T> Create(DispatchDelegate func)
		{
			var callback = new Callback<T>(func);
			registered.Add(new WeakReference<Callback<T>>(callback));
			return callback;
		}

		/// <summary>Test hook: delivers the callback to every handler created for it, as Steam would.</summary>
		public static void Raise(T param)
		{
			registered.RemoveAll(r => !r.TryGetTarget(out _));
			foreach (var reference in registered.ToArray())
				if (reference.TryGetTarget(out Callback<T> callback)) callback.func(param);
		}
	}
}
