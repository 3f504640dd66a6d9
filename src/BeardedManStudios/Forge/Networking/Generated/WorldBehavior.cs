/*
 * Binds a networked world object to a Unity component. Initialize attaches the object, registers
 * nine RPC handlers that subclasses implement, hooks destruction and, on non-owners, hands child
 * ids to nested behaviours. It then applies any spawn position or rotation carried in the
 * metadata. Last, it calls NetworkStart and flushes queued create actions on the main thread. A
 * behaviour binds to one object only, so later Initialize calls return early.
 */
using BeardedManStudios.Forge.Networking;
using BeardedManStudios.Forge.Networking.Unity;
using UnityEngine;

namespace BeardedManStudios.Forge.Networking.Generated
{
	[GeneratedRPC("{\"types\":[[\"string\", \"bool\"][\"string\", \"float\"][\"string\", \"string\"][\"string\", \"int\"][\"uint\", \"int\"][\"uint\", \"int\"][\"uint\", \"int\"][\"ushort\", \"string\"][\"ushort\"]]")]
	[GeneratedRPCVariableNames("{\"types\":[[\"progress\", \"value\"][\"progress\", \"value\"][\"progress\", \"value\"][\"progress\", \"value\"][\"player\", \"coins\"][\"player\", \"tickets\"][\"player\", \"orbs\"][\"functionID\", \"request\"][\"functionID\"]]")]
	public abstract class WorldBehavior : NetworkBehavior
	{
		/// <summary>
		/// Values run 5 to 13 in the same order as the RegisterRpc calls in Initialize, and the
		/// argument types registered there match what the senders pass. Keep all three in step when
		/// adding an RPC.
		/// </summary>
		public const byte RPC_SET_PROGRESS_BOOL_WORLD = 5;
		public const byte RPC_SET_PROGRESS_FLOAT_WORLD = 6;
		public const byte RPC_SET_PROGRESS_STRING_WORLD = 7;
		public const byte RPC_SET_PROGRESS_INT_WORLD = 8;
		public const byte RPC_ADD_COINS = 9;
		public const byte RPC_ADD_TICKETS = 10;
		public const byte RPC_ADD_ORBS = 11;
		public const byte RPC_REQUEST_FUNCTION = 12;
		public const byte RPC_ACCEPT_FUNCTION_REQUEST = 13;

		public WorldNetworkObject networkObject;

		public abstract void SetProgressBoolWorld(RpcArgs args);
		public abstract void SetProgressFloatWorld(RpcArgs args);
		public abstract void SetProgressStringWorld(RpcArgs args);
		public abstract void SetProgressIntWorld(RpcArgs args);
		public abstract void AddCoins(RpcArgs args);
		public abstract void AddTickets(RpcArgs args);
		public abstract void AddOrbs(RpcArgs args);
		public abstract void RequestFunction(RpcArgs args);
		public abstract void AcceptFunctionRequest(RpcArgs args);

		public override void Initialize(NetworkObject obj)
		{
			// Already bound to an object that has this behaviour attached, so a repeat call
			// changes nothing.
			if (networkObject != null && networkObject.AttachedBehavior != null)
				return;

			networkObject = (WorldNetworkObject)obj;
			networkObject.AttachedBehavior = this;

			SetupHelperRpcs(networkObject);
			networkObject.RegisterRpc("SetProgressBoolWorld", SetProgressBoolWorld, typeof(string), typeof(bool));
			networkObject.RegisterRpc("SetProgressFloatWorld", SetProgressFloatWorld, typeof(string), typeof(float));
			networkObject.RegisterRpc("SetProgressStringWorld", SetProgressStringWorld, typeof(string), typeof(string));
			networkObject.RegisterRpc("SetProgressIntWorld", SetProgressIntWorld, typeof(string), typeof(int));
			networkObject.RegisterRpc("AddCoins", AddCoins, typeof(uint), typeof(int));
			networkObject.RegisterRpc("AddTickets", AddTickets, typeof(uint), typeof(int));
			networkObject.RegisterRpc("AddOrbs", AddOrbs, typeof(uint), typeof(int));
			networkObject.RegisterRpc("RequestFunction", RequestFunction, typeof(ushort), typeof(string));
			networkObject.RegisterRpc("AcceptFunctionRequest", AcceptFunctionRequest, typeof(ushort));

			networkObject.onDestroy += DestroyGameObject;

			if (!obj.IsOwner)
			{
				// ProcessOthers receives the next id by ref so it can advance it while walking
				// child transforms; for NetworkId 40 the first candidate id is 41. An id listed in
				// skipAttachIds is removed from the list instead of being walked.
				if (!skipAttachIds.ContainsKey(obj.NetworkId))
				{
					uint newId = obj.NetworkId + 1;
					ProcessOthers(gameObject.transform, ref newId);
				}
				else
					skipAttachIds.Remove(obj.NetworkId);
			}

			if (obj.Metadata != null)
			{
				// Metadata byte 0 is a flag set: 0x01 means a position follows and 0x02 means a
				// rotation follows. The copy moves its start past that byte, so the mapper reads
				// values from byte 1.
				byte transformFlags = obj.Metadata[0];

				if (transformFlags != 0)
				{
					BMSByte metadataTransform = new BMSByte();
					metadataTransform.Clone(obj.Metadata, 0);
					metadataTransform.MoveStartIndex(1);

					// With both flags set, the position must be read before the rotation, because
					// both come off the same buffer in that order.
					if ((transformFlags & 0x01) != 0 && (transformFlags & 0x02) != 0)
					{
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
			// Creates a fresh object with no behaviour reference and TempAttachCode, then binds to
			// it through the overload above.
			Initialize(new WorldNetworkObject(networker, null, TempAttachCode, metadata));
		}

		private void DestroyGameObject(NetWorker sender)
		{
			// Queued on the main thread because Unity objects are destroyed there; unsubscribing
			// keeps a second destroy event from running this again.
			MainThreadManager.Run(() => { try { Destroy(gameObject); } catch { } });
			networkObject.onDestroy -= DestroyGameObject;
		}

		public override NetworkObject CreateNetworkObject(NetWorker networker, int createCode, byte[] metadata = null)
		{
			return new WorldNetworkObject(networker, this, createCode, metadata);
		}

		protected override void InitializedTransform()
		{
			networkObject.SnapInterpolations();
		}
	}
}
