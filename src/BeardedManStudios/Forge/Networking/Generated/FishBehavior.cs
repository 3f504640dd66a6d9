/*
 * Base behaviour for a fish, bound one to one with a FishNetworkObject. Initialize registers the
 * helper RPCs and three fish RPCs whose handlers subclasses supply. It then applies any position
 * or rotation carried in the create metadata and queues NetworkStart on the main thread.
 * Destroying the network object destroys this game object.
 */
using BeardedManStudios.Forge.Networking;
using BeardedManStudios.Forge.Networking.Unity;
using System.Collections.Generic;
using BeardedManStudios.Forge.Networking.Frame;
using UnityEngine;

namespace BeardedManStudios.Forge.Networking.Generated
{
	/// <summary>
	/// Lists argument types for each RPC, in the order they are registered below: none, one ushort,
	/// none.
	/// </summary>
	[GeneratedRPCVariableNamesAttribute("{\"types\":[[][\"id\"][]]")]
	[GeneratedRPCAttribute("{\"types\":[[][\"ushort\"][]]")]
	public abstract class FishBehavior : NetworkBehavior
	{
		/// <summary>
		/// Consecutive ids from 5, in the same order as the RegisterRpc calls in Initialize.
		/// </summary>
		public const byte RPC_TARGET_BOBBER = 5 + 0;
		public const byte RPC_NETWORK_INITIALIZE = 5 + 1;
		public const byte RPC_TRANSFER_OWNERSHIP = 5 + 2;
		public FishNetworkObject networkObject = null;

		public override void Initialize(NetworkObject obj)
		{
			// We have already initialized this object
			if (networkObject != null && networkObject.AttachedBehavior != null)
				return;
			
			// The cast throws if obj is a different NetworkObject subclass.
			networkObject = (FishNetworkObject)obj;
			networkObject.AttachedBehavior = this;

			SetupHelperRpcs(networkObject);
			networkObject.RegisterRpc("TargetBobber", TargetBobber);
			networkObject.RegisterRpc("NetworkInitialize", NetworkInitialize, typeof(ushort));
			networkObject.RegisterRpc("TransferOwnership", TransferOwnership);

			networkObject.onDestroy += DestroyGameObject;

			if (!obj.IsOwner)
			{
				// Non-owners walk the child transforms with a running id that starts one past this
				// object's id. The id is passed by ref so the walk can advance it. An id listed in
				// skipAttachIds skips the walk once and is then removed.
				if (!skipAttachIds.ContainsKey(obj.NetworkId)){
					uint id = obj.NetworkId + 1;
					ProcessOthers(gameObject.transform, ref id);
				}
				else
					skipAttachIds.Remove(obj.NetworkId);
			}

			if (obj.Metadata != null)
			{
				// Metadata must hold at least one byte. Bit 0x01 means a position follows and 0x02
				// a rotation, position first; NetworkManager.Create writes 0x01 and then a
				// Vector3.
				byte transformFlags = obj.Metadata[0];

				if (transformFlags != 0)
				{
					BMSByte metadataTransform = new BMSByte();
					// Reads from a copy moved past the flag byte, so obj.Metadata itself is not
					// consumed.
					metadataTransform.Clone(obj.Metadata);
					metadataTransform.MoveStartIndex(1);

					if ((transformFlags & 0x01) != 0 && (transformFlags & 0x02) != 0)
					{
						// Transform changes are queued to the main thread, since Unity's transform
						// API works only there.
						MainThreadManager.Run(() =>
						{
							transform.position = ObjectMapper.Instance.Map<Vector3>(metadataTransform);
							transform.rotation = ObjectMapper.Instance.Map<Quaternion>(metadataTransform);
						});
					}
					else if ((transformFlags & 0x01) != 0)
					{
						MainThreadManager.Run(() =>
						{
							transform.position = ObjectMapper.Instance.Map<Vector3>(metadataTransform);
						});
					}
					else if ((transformFlags & 0x02) != 0)
					{
						MainThreadManager.Run(() =>
						{
							transform.rotation = ObjectMapper.Instance.Map<Quaternion>(metadataTransform);
						});
					}
				}
			}

			// Queued after any transform action above.
			MainThreadManager.Run(() =>
			{
				NetworkStart();
				networkObject.Networker.FlushCreateActions(networkObject);
			});
		}

		protected override void CompleteRegistration()
		{
			base.CompleteRegistration();
			networkObject.ReleaseCreateBuffer();
		}

		public override void Initialize(NetWorker networker, byte[] metadata = null)
		{
			Initialize(new FishNetworkObject(networker, createCode: TempAttachCode, metadata: metadata));
		}

		/// <summary>
		/// Errors from Destroy are swallowed, and the handler unsubscribes itself so it fires at
		/// most once per subscription.
		/// </summary>
		private void DestroyGameObject(NetWorker sender) { MainThreadManager.Run(() => { try { Destroy(gameObject); } catch { } }); networkObject.onDestroy -= DestroyGameObject; }

		/// <summary>
		/// NetworkManager.Create passes the prefab index as createCode.
		/// </summary>
		public override NetworkObject CreateNetworkObject(NetWorker networker, int createCode, byte[] metadata = null)
		{
			return new FishNetworkObject(networker, this, createCode, metadata);
		}

		protected override void InitializedTransform()
		{
			networkObject.SnapInterpolations();
		}

		/// <summary>
		/// Arguments:
		/// </summary>
		public abstract void TargetBobber(RpcArgs args);
		/// <summary>
		/// Arguments:
		/// ushort id
		/// </summary>
		public abstract void NetworkInitialize(RpcArgs args);
		/// <summary>
		/// Arguments:
		/// </summary>
		public abstract void TransferOwnership(RpcArgs args);

	}
}
