/*
 * Network object that syncs two fields, a bool ready and a ulong steamid, tracked by bits 0x1 and
 * 0x2 of a single dirty-flag byte. Property setters set the bit only on a real change.
 * SerializeDirtyFields writes the flag byte followed by each flagged value in fixed order and then
 * clears the flags. ReadDirtyFields reads them back in the same order, either into the
 * interpolation target or straight into the field with change events. WritePayload and ReadPayload
 * carry the full state for new objects. For example, changing both fields gives flag 0x03, then
 * the bool, then the ulong.
 */
using BeardedManStudios.Forge.Networking.Frame;
using BeardedManStudios.Forge.Networking.Unity;
using System;
using System.Runtime.CompilerServices;
using BeardedManStudios.Forge.Networking;

namespace BeardedManStudios.Forge.Networking.Generated
{
	[GeneratedInterpol("{\"inter\":[0,0]")]
	public class PlayerInfoPanelNetworkObject : NetworkObject
	{
		public const int IDENTITY = 9;

		/// <summary>
		/// One byte has room for eight field bits; two are used here.
		/// </summary>
		private byte[] _dirtyFields = new byte[1];

		#pragma warning disable 0067
		public event FieldChangedEvent fieldAltered;
		#pragma warning restore 0067
		[ForgeGeneratedField]
		private bool _ready;
		public event FieldEvent<bool> readyChanged;
		/// <summary>
		/// Interpolation starts disabled, so incoming values go straight into _ready and raise
		/// change events.
		/// </summary>
		public Interpolated<bool> readyInterpolation = new Interpolated<bool>() { LerpT = 0f, Enabled = false };
		public bool ready
		{
			get { return _ready; }
			set
			{
				// Don't do anything if the value is the same
				if (_ready == value)
					return;

				// Mark the field as dirty for the network to transmit
				_dirtyFields[0] |= 0x1;
				_ready = value;
				hasDirtyFields = true;
			}
		}

		/// <summary>
		/// Flags the field for sending even when its value has not changed.
		/// </summary>
		public void SetreadyDirty()
		{
			_dirtyFields[0] |= 0x1;
			hasDirtyFields = true;
		}

		private void RunChange_ready(ulong timestep)
		{
			// Raises the typed event first, then the generic fieldAltered event with the field
			// name.
			if (readyChanged != null) readyChanged(_ready, timestep);
			if (fieldAltered != null) fieldAltered("ready", _ready, timestep);
		}
		[ForgeGeneratedField]
		private ulong _steamid;
		public event FieldEvent<ulong> steamidChanged;
		public Interpolated<ulong> steamidInterpolation = new Interpolated<ulong>() { LerpT = 0f, Enabled = false };
		public ulong steamid
		{
			get { return _steamid; }
			set
			{
				// Don't do anything if the value is the same
				if (_steamid == value)
					return;

				// Mark the field as dirty for the network to transmit
				_dirtyFields[0] |= 0x2;
				_steamid = value;
				hasDirtyFields = true;
			}
		}

		public void SetsteamidDirty()
		{
			_dirtyFields[0] |= 0x2;
			hasDirtyFields = true;
		}

		private void RunChange_steamid(ulong timestep)
		{
			if (steamidChanged != null) steamidChanged(_steamid, timestep);
			if (fieldAltered != null) fieldAltered("steamid", _steamid, timestep);
		}

		protected override void OwnershipChanged()
		{
			base.OwnershipChanged();
			SnapInterpolations();
		}
		
		public void SnapInterpolations()
		{
			// Makes each interpolation current equal its target, so no blending runs after an
			// ownership change.
			readyInterpolation.current = readyInterpolation.target;
			steamidInterpolation.current = steamidInterpolation.target;
		}

		public override int UniqueIdentity { get { return IDENTITY; } }

		protected override BMSByte WritePayload(BMSByte data)
		{
			// Write order must match ReadPayload: ready first, then steamid.
			UnityObjectMapper.Instance.MapBytes(data, _ready);
			UnityObjectMapper.Instance.MapBytes(data, _steamid);

			return data;
		}

		protected override void ReadPayload(BMSByte payload, ulong timestep)
		{
			_ready = UnityObjectMapper.Instance.Map<bool>(payload);
			// Setting both current and target stops interpolation from blending in from a stale
			// value after a full payload.
			readyInterpolation.current = _ready;
			readyInterpolation.target = _ready;
			RunChange_ready(timestep);
			_steamid = UnityObjectMapper.Instance.Map<ulong>(payload);
			steamidInterpolation.current = _steamid;
			steamidInterpolation.target = _steamid;
			RunChange_steamid(timestep);
		}

		protected override BMSByte SerializeDirtyFields()
		{
			dirtyFieldsData.Clear();
			// The flag byte goes first so the reader knows which values follow.
			dirtyFieldsData.Append(_dirtyFields);

			if ((0x1 & _dirtyFields[0]) != 0)
				UnityObjectMapper.Instance.MapBytes(dirtyFieldsData, _ready);
			if ((0x2 & _dirtyFields[0]) != 0)
				UnityObjectMapper.Instance.MapBytes(dirtyFieldsData, _steamid);

			// Reset all the dirty fields
			for (int i = 0; i < _dirtyFields.Length; i++)
				_dirtyFields[i] = 0;

			return dirtyFieldsData;
		}

		protected override void ReadDirtyFields(BMSByte data, ulong timestep)
		{
			if (readDirtyFlags == null)
				Initialize();

			// Copies the flag byte out of the stream and moves past it, so the following reads
			// start at the first value.
			Buffer.BlockCopy(data.byteArr, data.StartIndex(), readDirtyFlags, 0, readDirtyFlags.Length);
			data.MoveStartIndex(readDirtyFlags.Length);

			if ((0x1 & readDirtyFlags[0]) != 0)
			{
				if (readyInterpolation.Enabled)
				{
					// With interpolation on, only the target is stored; InterpolateUpdate moves
					// _ready toward it, and no change event is raised here.
					readyInterpolation.target = UnityObjectMapper.Instance.Map<bool>(data);
					readyInterpolation.Timestep = timestep;
				}
				else
				{
					_ready = UnityObjectMapper.Instance.Map<bool>(data);
					RunChange_ready(timestep);
				}
			}
			if ((0x2 & readDirtyFlags[0]) != 0)
			{
				if (steamidInterpolation.Enabled)
				{
					steamidInterpolation.target = UnityObjectMapper.Instance.Map<ulong>(data);
					steamidInterpolation.Timestep = timestep;
				}
				else
				{
					_steamid = UnityObjectMapper.Instance.Map<ulong>(data);
					RunChange_steamid(timestep);
				}
			}
		}

		public override void InterpolateUpdate()
		{
			// The owner is the source of the values, so it never interpolates.
			if (IsOwner)
				return;

			// The field is updated only while current differs from target by more than 0.0015.
			if (readyInterpolation.Enabled && !readyInterpolation.current.UnityNear(readyInterpolation.target, 0.0015f))
			{
				_ready = readyInterpolation.Interpolate();
			}
			if (steamidInterpolation.Enabled && !steamidInterpolation.current.UnityNear(steamidInterpolation.target, 0.0015f))
			{
				_steamid = steamidInterpolation.Interpolate();
			}
		}

		private void Initialize()
		{
			// Sized to match _dirtyFields, one flag byte.
			if (readDirtyFlags == null)
				readDirtyFlags = new byte[1];

		}

		/// <summary>
		/// Every constructor calls Initialize, so readDirtyFlags exists before any dirty-field
		/// read.
		/// </summary>
		public PlayerInfoPanelNetworkObject() : base() { Initialize(); }
		public PlayerInfoPanelNetworkObject(NetWorker networker, INetworkBehavior networkBehavior = null, int createCode = 0, byte[] metadata = null) : base(networker, networkBehavior, createCode, metadata) { Initialize(); }
		public PlayerInfoPanelNetworkObject(NetWorker networker, uint serverId, FrameStream frame) : base(networker, serverId, frame) { Initialize(); }
	}
}
