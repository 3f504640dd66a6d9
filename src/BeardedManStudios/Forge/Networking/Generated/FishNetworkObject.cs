using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BeardedManStudios.Forge.Networking;
using BeardedManStudios.Forge.Networking.Unity;
using BeardedManStudios.Forge.Networking.Generated;

namespace BeardedManStudios.Forge.Networking.Generated
{
	public partial class FishNetworkObject : NetworkObject
	{
		public override int UniqueIdentity { get { throw new System.NotImplementedException(); } }
		protected override BMSByte WritePayload(BMSByte data) { throw new System.NotImplementedException(); }
		protected override void ReadPayload(BMSByte payload, ulong timestep) { throw new System.NotImplementedException(); }
		protected override BMSByte SerializeDirtyFields() { throw new System.NotImplementedException(); }
		protected override void ReadDirtyFields(BMSByte data, ulong timestep) { throw new System.NotImplementedException(); }
		public override void InterpolateUpdate() { throw new System.NotImplementedException(); }
		public virtual byte sceneID { get; set; }
		public virtual Vector3 position { get; set; }
		public virtual byte facingDirection { get; set; }
		public virtual Vector2 velocity { get; set; }
		public virtual byte aiState { get; set; }
	}
}
