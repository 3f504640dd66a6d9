/*
 * Abstract network behavior that ties a Unity component to a PlayerInfoPanelNetworkObject and
 * takes a single-string ChangeAppearance RPC. Initialize binds the object once and registers the
 * helper RPCs plus ChangeAppearance. It hooks destruction and, on non-owners, processes child
 * network behaviors starting at NetworkId + 1 unless that id is listed in skipAttachIds. It
 * applies an optional position and rotation from the metadata, then queues NetworkStart and the
 * flush of pending create actions on Unity's main thread.
 */
using BeardedManStudios.Forge.Networking;
using BeardedManStudios.Forge.Networking.Unity;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using UnityEngine;
using BeardedManStudios.Forge.Networking.Frame;

namespace BeardedManStudios.Forge.Networking.Generated
{
	[GeneratedRPCVariableNames("{\"types\":[[\"Style\"]]")]
	[GeneratedRPC("{\"types\":[[\"string\"]]")]
	public abstract class PlayerInfoPanelBehavior : NetworkBehavior
	{
		public const byte RPC_CHANGE_APPEARANCE = 0 + 5;
		public PlayerInfoPanelNetworkObject networkObject = null;

		public override void Initialize(NetworkObject obj)
		{
			// We have already initialized this object
			if (networkObject != null && networkObject.AttachedBehavior != null)
				return;
			
			networkObject = (PlayerInfoPanelNetworkObject)obj;
			networkObject.AttachedBehavior = this;

			SetupHelperRpcs(networkObject);
			networkObject.RegisterRpc("ChangeAppearance", ChangeAppearance, typeof(string));

			networkObject.onDestroy += DestroyGameObject;

			if (!obj.IsOwner)
			{
				// An id found in skipAttachIds is removed instead of processed, so the skip
				// applies to one initialization only.
				if (!skipAttachIds.ContainsKey(obj.NetworkId)){
					uint newId = obj.NetworkId + 1;
					ProcessOthers(gameObject.transform, ref newId);
				}
				else
					skipAttachIds.Remove(obj.NetworkId);
			}

			if (obj.Metadata != null)
			{
				// The first metadata byte is a flag byte: 0x01 means a Vector3 position follows,
				// 0x02 means a Quaternion rotation follows.
				byte transformFlags = obj.Metadata[0];

				if (transformFlags != 0)
				{
					BMSByte metadataTransform = new BMSByte();
					metadataTransform.Clone(obj.Metadata);
					// Skips the flag byte so the mapper reads the transform values next.
					metadataTransform.MoveStartIndex(1);

					// With both flags set, position is mapped before rotation, because the mapper
					// reads the buffer in order and that is the order the values sit in.
					if ((transformFlags & 0x01) != 0 && (transformFlags & 0x02) != 0)
					{
						// Transform changes must happen on Unity's main thread, so they are queued
						// instead of applied on the network thread.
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

			// First initialization
			MainThreadManager.Run(() => 
			{ 
				NetworkStart();
				// Create actions held for this object run only after NetworkStart, so subclass
				// setup is done before they fire.
				networkObject.Networker.FlushCreateActions(networkObject);
			});
		}

		protected override void CompleteRegistration()
		{
			base.CompleteRegistration();
			// The create buffer is released only after the base registration finishes.
			networkObject.ReleaseCreateBuffer();
		}

		public override void Initialize(NetWorker networker, byte[] metadata = null)
		{
			Initialize(new PlayerInfoPanelNetworkObject(networker, createCode: TempAttachCode, metadata: metadata));
		}

		private void DestroyGameObject(NetWorker sender) 
		{ 
			// Any exception from Destroy is discarded; the handler is then removed, so it runs
			// once per object.
			MainThreadManager.Run(() => { try { Destroy(gameObject); } catch { } });
			networkObject.onDestroy -= DestroyGameObject;
		}

		public override NetworkObject CreateNetworkObject(NetWorker networker, int createCode, byte[] metadata = null)
		{
			return new PlayerInfoPanelNetworkObject(networker, this, createCode, metadata);
		}

		protected override void InitializedTransform()
		{
			// Jumps every interpolated value straight to its target once the transform is set up.
			networkObject.SnapInterpolations();
		}

		/// <summary>
		/// Arguments:
		/// string style
		/// </summary>
		public abstract void ChangeAppearance(RpcArgs args);
	}

}
