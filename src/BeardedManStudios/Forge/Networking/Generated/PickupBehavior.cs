/*
 * Defines the network object and the abstract network behaviour for a pickup. The pickup syncs no
 * fields of its own and exchanges data only through three RPCs. Calling Initialize(NetWorker,
 * metadata) builds a PickupNetworkObject, which is passed to Initialize(NetworkObject). That
 * method attaches the behaviour, registers the RPC handlers and hooks destruction. It then applies
 * any position and rotation packed in the metadata, and finally queues NetworkStart and
 * FlushCreateActions on Unity's main thread. Subclasses supply the three abstract RPC handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeardedManStudios.Forge.Networking;
using BeardedManStudios.Forge.Networking.Frame;
using BeardedManStudios.Forge.Networking.Generated;
using BeardedManStudios.Forge.Networking.Unity;
using UnityEngine;

namespace BeardedManStudios.Forge.Networking.Generated
{
	/// <summary>
	/// The interpolation list is empty, so SnapInterpolations and InterpolateUpdate have no fields
	/// to act on.
	/// </summary>
	[GeneratedInterpol("{\"inter\":[]")]
	public class PickupNetworkObject : NetworkObject
	{
		/// <summary>
		/// Exposed through UniqueIdentity below.
		/// </summary>
		public const int IDENTITY = 8;

		/// <summary>
		/// Zero-length, so SerializeDirtyFields appends no bytes and its clearing loop runs zero
		/// times.
		/// </summary>
		private byte[] _dirtyFields = new byte[0];

		public override int UniqueIdentity { get { return IDENTITY; } }


			public event FieldChangedEvent fieldAltered;

			protected override void OwnershipChanged()
			{
				base.OwnershipChanged();
				SnapInterpolations();
			}
			
			public void SnapInterpolations()
			{
				
			}

		#region Dirty Bits

		/// <summary>
		/// readDirtyFlags is also zero-length, so ReadDirtyFields copies nothing and leaves the
		/// start index where it was.
		/// </summary>
		private void Initialize()
		{
			if (readDirtyFlags == null)
				readDirtyFlags = new byte[0];
		}

		#endregion

		public PickupNetworkObject() : base() { Initialize(); }
		public PickupNetworkObject(NetWorker networker, INetworkBehavior networkBehavior = null, int createCode = 0, byte[] metadata = null) : base(networker, networkBehavior, createCode, metadata) { Initialize(); }
		public PickupNetworkObject(NetWorker networker, uint serverId, FrameStream frame) : base(networker, serverId, frame) { Initialize(); }

		
		#region Serialization
		#endregion

		#region Pack

		/// <summary>
		/// Writes nothing and returns the buffer unchanged. ReadPayload likewise consumes nothing,
		/// so the sending and receiving sides stay aligned.
		/// </summary>
		protected override BMSByte WritePayload(BMSByte data)		{
			return data;
		}
		#endregion

#region Unpack

		protected override void ReadPayload(BMSByte payload, ulong timestep)
{
}
		#endregion

		#region Dirty

		protected override BMSByte SerializeDirtyFields()
		{
			dirtyFieldsData.Clear();
			dirtyFieldsData.Append(_dirtyFields);
            
            								for (int i = 0; i < _dirtyFields.Length; i++)
					_dirtyFields[i] = 0;
	            
			return dirtyFieldsData;
		}
        
		protected override void ReadDirtyFields(BMSByte data, ulong timestep)
		{
			if (readDirtyFlags == null)
				Initialize();

			// Copies exactly readDirtyFlags.Length bytes from the payload's current start, then
			// advances by the same count so the next reader begins after the flags.
			Buffer.BlockCopy(data.byteArr, data.StartIndex(), readDirtyFlags, 0, readDirtyFlags.Length);
			data.MoveStartIndex(readDirtyFlags.Length);
		}
        
		#endregion
		
		#region Interpolate

		/// <summary>
		/// Owners return at once; non-owners fall through with nothing to interpolate either.
		/// </summary>
		public override void InterpolateUpdate()
		{
			if (IsOwner)
				return;
		}
		#endregion
	}

}



namespace BeardedManStudios.Forge.Networking.Generated
{
	[GeneratedRPC("{\"types\":[[\"byte[]\", \"ushort\", \"float\", \"Vector2\", \"byte\", \"byte\", \"bool\"][\"uint\"][\"uint\"]]")]
	[GeneratedRPCVariableNames("{\"types\":[[\"Item\", \"Amount\", \"Duration\", \"SpawnForce\", \"Bounce\", \"Scene\", \"HomeIn\"][\"PlayerID\"][\"player\"]]")]
	public abstract class PickupBehavior : NetworkBehavior
	{
		/// <summary>
		/// These ids appear in the same order as the RegisterRpc calls in Initialize:
		/// NetworkInitialize, GoToPlayer, RequestGoToPlayer.
		/// </summary>
		public const byte RPC_NETWORK_INITIALIZE = 5;
		public const byte RPC_GO_TO_PLAYER = 6;
		public const byte RPC_REQUEST_GO_TO_PLAYER = 7;
		public PickupNetworkObject networkObject = null;

		public override void Initialize(NetworkObject obj)
		{
			// We have already initialized this object
			if (networkObject != null && networkObject.AttachedBehavior != null)
				return;
			
			// The cast throws InvalidCastException if the object passed in is not a
			// PickupNetworkObject.
			networkObject = (PickupNetworkObject)obj;
			networkObject.AttachedBehavior = this;

			SetupHelperRpcs(networkObject);
			// The listed types fix the argument order that senders must follow: item bytes,
			// amount, duration, spawn force, bounce, scene, home-in flag.
			networkObject.RegisterRpc("NetworkInitialize", NetworkInitialize, typeof(byte[]), typeof(ushort), typeof(float), typeof(Vector2), typeof(byte), typeof(byte), typeof(bool));
			networkObject.RegisterRpc("GoToPlayer", GoToPlayer, typeof(uint));
			networkObject.RegisterRpc("RequestGoToPlayer", RequestGoToPlayer, typeof(uint));

			networkObject.onDestroy += DestroyGameObject;

			// On non-owners, ids from NetworkId + 1 upward are handed to other behaviours under
			// this transform; for example, NetworkId 40 starts at 41. An id found in skipAttachIds
			// is skipped once and its entry removed.
			if (!obj.IsOwner)
			{
				if (!skipAttachIds.ContainsKey(obj.NetworkId))
				{
					uint attachId = obj.NetworkId + 1;
					ProcessOthers(gameObject.transform, ref attachId);
				}
				else
					skipAttachIds.Remove(obj.NetworkId);
			}

			if (obj.Metadata != null)
			{
				// Bit 0x01 marks a packed position and bit 0x02 a packed rotation. Reading
				// Metadata[0] assumes at least one byte is present.
				byte transformFlags = obj.Metadata[0];

				if (transformFlags != 0)
				{
					// The clone skips past the flags byte, so the Map calls read the vectors that
					// follow it.
					BMSByte metadataTransform = new BMSByte();
					metadataTransform.Clone(obj.Metadata, 0);
					metadataTransform.MoveStartIndex(1);

					// When both bits are set, the position is read before the rotation, so the
					// writer must pack them in that order.
					if ((transformFlags & 0x01) != 0 && (transformFlags & 0x02) != 0)
					{
						// Unity transforms may only be changed on the main thread, so the
						// assignment is deferred through MainThreadManager.
						MainThreadManager.Run(() =>
						{
							transform.position = ObjectMapper.Instance.Map<Vector3>(metadataTransform);
							transform.rotation = ObjectMapper.Instance.Map<Quaternion>(metadataTransform);
						});
					}
					else if ((transformFlags & 0x01) != 0)
					{
						MainThreadManager.Run(() => { transform.position = ObjectMapper.Instance.Map<Vector3>(metadataTransform); });
					}
					else if ((transformFlags & 0x02) != 0)
					{
						MainThreadManager.Run(() => { transform.rotation = ObjectMapper.Instance.Map<Quaternion>(metadataTransform); });
					}
				}
			}

			// Queued after any transform work above; NetworkStart runs before the networker
			// flushes the create actions buffered for this object.
			MainThreadManager.Run(() =>
			{
				NetworkStart();
				networkObject.Networker.FlushCreateActions(networkObject);
			});
		}

		protected override void CompleteRegistration()
		{
			base.CompleteRegistration();
			// The create buffer is released only after base registration has finished.
			networkObject.ReleaseCreateBuffer();
		}

		public override void Initialize(NetWorker networker, byte[] metadata = null)
		{
			// Passes no behaviour and uses TempAttachCode as the create code.
			Initialize(new PickupNetworkObject(networker, null, TempAttachCode, metadata));
		}

		private void DestroyGameObject(NetWorker sender)
		{
			// Any exception thrown by Destroy is discarded. The handler unsubscribes at once
			// rather than waiting for the queued destroy to run.
			MainThreadManager.Run(() => { try { Destroy(gameObject); } catch { } });
			networkObject.onDestroy -= DestroyGameObject;
		}

		public override NetworkObject CreateNetworkObject(NetWorker networker, int createCode, byte[] metadata = null)
		{
			return new PickupNetworkObject(networker, this, createCode, metadata);
		}

		protected override void InitializedTransform()
		{
			networkObject.SnapInterpolations();
		}

		/// <summary>
		/// Arguments:
		/// byte_array Item
		/// ushort Amount
		/// float Duration
		/// Vector2 SpawnForce
		/// byte Bounce
		/// byte Scene
		/// bool HomeIn
		/// </summary>
		public abstract void NetworkInitialize(RpcArgs args);
		/// <summary>
		/// Arguments:
		/// uint PlayerID
		/// </summary>
		public abstract void GoToPlayer(RpcArgs args);
		/// <summary>
		/// Arguments:
		/// uint player
		/// </summary>
		public abstract void RequestGoToPlayer(RpcArgs args);
	}
}
