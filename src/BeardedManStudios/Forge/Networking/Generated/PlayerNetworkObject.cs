using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BeardedManStudios.Forge.Networking;
using BeardedManStudios.Forge.Networking.Unity;
using BeardedManStudios.Forge.Networking.Generated;

namespace BeardedManStudios.Forge.Networking.Generated
{
	public partial class PlayerNetworkObject : NetworkObject
	{
		public override int UniqueIdentity { get { throw new System.NotImplementedException(); } }
		protected override BMSByte WritePayload(BMSByte data) { throw new System.NotImplementedException(); }
		protected override void ReadPayload(BMSByte payload, ulong timestep) { throw new System.NotImplementedException(); }
		protected override BMSByte SerializeDirtyFields() { throw new System.NotImplementedException(); }
		protected override void ReadDirtyFields(BMSByte data, ulong timestep) { throw new System.NotImplementedException(); }
		public override void InterpolateUpdate() { throw new System.NotImplementedException(); }
		public PlayerNetworkObject(NetWorker networker, INetworkBehavior networkBehavior = null, int createCode = 0, byte[] metadata = null) { }
		public virtual void SnapInterpolations() { throw new System.NotImplementedException(); }
		public virtual Vector3 position { get; set; }
		public virtual Vector3 graphicsPosition { get; set; }
		public virtual byte direction { get; set; }
		public virtual Vector2 input { get; set; }
		public virtual bool grounded { get; set; }
		public virtual byte emote { get; set; }
		public virtual bool readyToSleep { get; set; }
		public virtual bool completeOvernight { get; set; }
		public virtual bool sleeping { get; set; }
		public virtual void SetableToSleepDirty() { throw new System.NotImplementedException(); }
		public virtual void SetcompleteOvernightDirty() { throw new System.NotImplementedException(); }
		public virtual void SetsleepingDirty() { throw new System.NotImplementedException(); }
	}
}
