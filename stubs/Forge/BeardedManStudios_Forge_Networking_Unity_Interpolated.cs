// Stand-in for Forge networking: Interpolated (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace BeardedManStudios.Forge.Networking.Unity
{
	public partial class Interpolated<T>
	{
		public T current;
		public T target;
		public virtual float LerpT { get; set; }
		public virtual bool Enabled { get; set; }
		public virtual ulong Timestep { get; set; }
		public virtual T Interpolate() { throw new System.NotImplementedException(); }
	}
}
