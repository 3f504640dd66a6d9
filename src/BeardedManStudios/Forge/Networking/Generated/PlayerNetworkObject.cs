/*
 * Replicated state of a player. Each of nine fields, from positions and input to sleep flags, has
 * a setter that marks one bit in a two-byte dirty mask, a typed change event, and an interpolator
 * that starts disabled. The first eight fields use the eight bits of byte 0, and sleeping uses bit
 * 0x1 of byte 1. The owner's SerializeDirtyFields sends both mask bytes plus the marked values in
 * bit order, then clears the mask; other peers read them back in ReadDirtyFields. Full snapshots
 * go through WritePayload and ReadPayload in the same field order.
 */
using BeardedManStudios.Forge.Networking.Unity;

namespace BeardedManStudios.Forge.Networking.Generated
{
	[GeneratedInterpol("{\"inter\":[0,0,0,0,0,0,0,0,0]")]
	public class PlayerNetworkObject : NetworkObject
	{
		/// <summary>
		/// NetworkManager's Prefabs and Factory look this up, so it must not match another type's
		/// identity.
		/// </summary>
		public const int IDENTITY = 10;

		/// <summary>
		/// Byte 0 holds 0x1 position, 0x2 graphicsPosition, 0x4 direction, 0x8 input, 0x10
		/// grounded, 0x20 emote, 0x40 readyToSleep and 0x80 completeOvernight; byte 1 holds 0x1
		/// sleeping. Both bytes are always sent, even when only one has a bit set.
		/// </summary>
		private byte[] _dirtyFields = new byte[2];

		#pragma warning disable 0067
		/// <summary>
		/// Raised with the field's name and value, after that field's own event.
		/// </summary>
		public event FieldChangedEvent fieldAltered;
		#pragma warning restore 0067
		[ForgeGeneratedField]
		private UnityEngine.Vector3 _position;
		public event FieldEvent<UnityEngine.Vector3> positionChanged;
		/// <summary>
		/// Every interpolator starts disabled, so received values apply at once unless code enables
		/// them.
		/// </summary>
		public BeardedManStudios.Forge.Networking.Unity.InterpolateVector3 positionInterpolation = new BeardedManStudios.Forge.Networking.Unity.InterpolateVector3() { LerpT = 0f, Enabled = false };
		public UnityEngine.Vector3 position
		{
			get { return _position; }
			// Unity's Vector3 == is approximate, so a change below its tolerance neither marks bit
			// 0x1 nor gets sent.
			set
			{
				// Don't do anything if the value is the same
				if (_position == value)
					return;

				// Mark the field as dirty for the network to transmit
				_dirtyFields[0] |= 0x1;
				_position = value;
				hasDirtyFields = true;
			}
		}

		/// <summary>
		/// Forces the current position into the next send, for example to repeat an unchanged
		/// value.
		/// </summary>
		public void SetpositionDirty()
		{
			_dirtyFields[0] |= 0x1;
			hasDirtyFields = true;
		}

		/// <summary>
		/// Reached only from ReadPayload and ReadDirtyFields, so the owner's own writes raise no
		/// events.
		/// </summary>
		private void RunChange_position(ulong timestep)
		{
			if (positionChanged != null) positionChanged(_position, timestep);
			if (fieldAltered != null) fieldAltered("position", _position, timestep);
		}
		[ForgeGeneratedField]
		private UnityEngine.Vector3 _graphicsPosition;
		public event FieldEvent<UnityEngine.Vector3> graphicsPositionChanged;
		/// <summary>
		/// Kept apart from position, with its own bit 0x2, its own event and its own interpolator.
		/// </summary>
		public BeardedManStudios.Forge.Networking.Unity.InterpolateVector3 graphicsPositionInterpolation = new BeardedManStudios.Forge.Networking.Unity.InterpolateVector3() { LerpT = 0f, Enabled = false };
		public UnityEngine.Vector3 graphicsPosition
		{
			get { return _graphicsPosition; }
			set
			{
				// Don't do anything if the value is the same
				if (_graphicsPosition == value)
					return;

				// Mark the field as dirty for the network to transmit
				_dirtyFields[0] |= 0x2;
				_graphicsPosition = value;
				hasDirtyFields = true;
			}
		}

		public void SetgraphicsPositionDirty()
		{
			_dirtyFields[0] |= 0x2;
			hasDirtyFields = true;
		}

		private void RunChange_graphicsPosition(ulong timestep)
		{
			if (graphicsPositionChanged != null) graphicsPositionChanged(_graphicsPosition, timestep);
			if (fieldAltered != null) fieldAltered("graphicsPosition", _graphicsPosition, timestep);
		}
		[ForgeGeneratedField]
		private byte _direction;
		public event FieldEvent<byte> directionChanged;
		public Interpolated<byte> directionInterpolation = new Interpolated<byte>() { LerpT = 0f, Enabled = false };
		public byte direction
		{
			get { return _direction; }
			// Equal bytes are not marked; SetdirectionDirty resends the same value.
			set
			{
				// Don't do anything if the value is the same
				if (_direction == value)
					return;

				// Mark the field as dirty for the network to transmit
				_dirtyFields[0] |= 0x4;
				_direction = value;
				hasDirtyFields = true;
			}
		}

		public void SetdirectionDirty()
		{
			_dirtyFields[0] |= 0x4;
			hasDirtyFields = true;
		}

		private void RunChange_direction(ulong timestep)
		{
			if (directionChanged != null) directionChanged(_direction, timestep);
			if (fieldAltered != null) fieldAltered("direction", _direction, timestep);
		}
		[ForgeGeneratedField]
		private UnityEngine.Vector2 _input;
		public event FieldEvent<UnityEngine.Vector2> inputChanged;
		/// <summary>
		/// Vector2 == is approximate too, so tiny input changes are not marked or sent.
		/// </summary>
		public BeardedManStudios.Forge.Networking.Unity.InterpolateVector2 inputInterpolation = new BeardedManStudios.Forge.Networking.Unity.InterpolateVector2() { LerpT = 0f, Enabled = false };
		public UnityEngine.Vector2 input
		{
			get { return _input; }
			set
			{
				// Don't do anything if the value is the same
				if (_input == value)
					return;

				// Mark the field as dirty for the network to transmit
				_dirtyFields[0] |= 0x8;
				_input = value;
				hasDirtyFields = true;
			}
		}

		public void SetinputDirty()
		{
			_dirtyFields[0] |= 0x8;
			hasDirtyFields = true;
		}

		private void RunChange_input(ulong timestep)
		{
			if (inputChanged != null) inputChanged(_input, timestep);
			if (fieldAltered != null) fieldAltered("input", _input, timestep);
		}
		[ForgeGeneratedField]
		private bool _grounded;
		public event FieldEvent<bool> groundedChanged;
		public Interpolated<bool> groundedInterpolation = new Interpolated<bool>() { LerpT = 0f, Enabled = false };
		public bool grounded
		{
			get { return _grounded; }
			// A bool needs no tolerance: only a real flip marks bit 0x10.
			set
			{
				// Don't do anything if the value is the same
				if (_grounded == value)
					return;

				// Mark the field as dirty for the network to transmit
				_dirtyFields[0] |= 0x10;
				_grounded = value;
				hasDirtyFields = true;
			}
		}

		public void SetgroundedDirty()
		{
			_dirtyFields[0] |= 0x10;
			hasDirtyFields = true;
		}

		private void RunChange_grounded(ulong timestep)
		{
			if (groundedChanged != null) groundedChanged(_grounded, timestep);
			if (fieldAltered != null) fieldAltered("grounded", _grounded, timestep);
		}
		[ForgeGeneratedField]
		private byte _emote;
		public event FieldEvent<byte> emoteChanged;
		public Interpolated<byte> emoteInterpolation = new Interpolated<byte>() { LerpT = 0f, Enabled = false };
		public byte emote
		{
			get { return _emote; }
			set
			{
				// Don't do anything if the value is the same
				if (_emote == value)
					return;

				// Mark the field as dirty for the network to transmit
				_dirtyFields[0] |= 0x20;
				_emote = value;
				hasDirtyFields = true;
			}
		}

		public void SetemoteDirty()
		{
			_dirtyFields[0] |= 0x20;
			hasDirtyFields = true;
		}

		private void RunChange_emote(ulong timestep)
		{
			if (emoteChanged != null) emoteChanged(_emote, timestep);
			if (fieldAltered != null) fieldAltered("emote", _emote, timestep);
		}
		[ForgeGeneratedField]
		private bool _readyToSleep;
		public event FieldEvent<bool> readyToSleepChanged;
		public Interpolated<bool> readyToSleepInterpolation = new Interpolated<bool>() { LerpT = 0f, Enabled = false };
		public bool readyToSleep
		{
			get { return _readyToSleep; }
			set
			{
				// Don't do anything if the value is the same
				if (_readyToSleep == value)
					return;

				// Mark the field as dirty for the network to transmit
				_dirtyFields[0] |= 0x40;
				_readyToSleep = value;
				hasDirtyFields = true;
			}
		}

		/// <summary>
		/// Sets bit 0x40, the readyToSleep bit, without changing the value.
		/// </summary>
		public void SetableToSleepDirty()
		{
			_dirtyFields[0] |= 0x40;
			hasDirtyFields = true;
		}

		private void RunChange_readyToSleep(ulong timestep)
		{
			if (readyToSleepChanged != null) readyToSleepChanged(_readyToSleep, timestep);
			if (fieldAltered != null) fieldAltered("readyToSleep", _readyToSleep, timestep);
		}
		[ForgeGeneratedField]
		private bool _completeOvernight;
		public event FieldEvent<bool> completeOvernightChanged;
		public Interpolated<bool> completeOvernightInterpolation = new Interpolated<bool>() { LerpT = 0f, Enabled = false };
		public bool completeOvernight
		{
			get { return _completeOvernight; }
			set
			{
				// Don't do anything if the value is the same
				if (_completeOvernight == value)
					return;

				// Mark the field as dirty for the network to transmit
				_dirtyFields[0] |= 0x80;
				// 0x80 is the last free bit of byte 0, so any field after this one goes into byte
				// 1.
				_completeOvernight = value;
				hasDirtyFields = true;
			}
		}

		public void SetcompleteOvernightDirty()
		{
			_dirtyFields[0] |= 0x80;
			hasDirtyFields = true;
		}

		private void RunChange_completeOvernight(ulong timestep)
		{
			if (completeOvernightChanged != null) completeOvernightChanged(_completeOvernight, timestep);
			if (fieldAltered != null) fieldAltered("completeOvernight", _completeOvernight, timestep);
		}
		[ForgeGeneratedField]
		private bool _sleeping;
		public event FieldEvent<bool> sleepingChanged;
		public Interpolated<bool> sleepingInterpolation = new Interpolated<bool>() { LerpT = 0f, Enabled = false };
		/// <summary>
		/// Uses bit 0x1 of the second mask byte, because all eight bits of byte 0 are taken; its
		/// setter and dirty method write _dirtyFields[1].
		/// </summary>
		public bool sleeping
		{
			get { return _sleeping; }
			set
			{
				// Don't do anything if the value is the same
				if (_sleeping == value)
					return;

				// Mark the field as dirty for the network to transmit
				_dirtyFields[1] |= 0x1;
				_sleeping = value;
				hasDirtyFields = true;
			}
		}

		public void SetsleepingDirty()
		{
			_dirtyFields[1] |= 0x1;
			hasDirtyFields = true;
		}

		private void RunChange_sleeping(ulong timestep)
		{
			if (sleepingChanged != null) sleepingChanged(_sleeping, timestep);
			if (fieldAltered != null) fieldAltered("sleeping", _sleeping, timestep);
		}

		/// <summary>
		/// After ownership moves, snaps every interpolator so no field glides from a stale current
		/// value.
		/// </summary>
		protected override void OwnershipChanged()
		{
			base.OwnershipChanged();
			SnapInterpolations();
		}
		
		/// <summary>
		/// Sets current to target on all nine interpolators; the stored field values are not
		/// touched.
		/// </summary>
		public void SnapInterpolations()
		{
			positionInterpolation.current = positionInterpolation.target;
			graphicsPositionInterpolation.current = graphicsPositionInterpolation.target;
			directionInterpolation.current = directionInterpolation.target;
			inputInterpolation.current = inputInterpolation.target;
			groundedInterpolation.current = groundedInterpolation.target;
			emoteInterpolation.current = emoteInterpolation.target;
			readyToSleepInterpolation.current = readyToSleepInterpolation.target;
			completeOvernightInterpolation.current = completeOvernightInterpolation.target;
			sleepingInterpolation.current = sleepingInterpolation.target;
		}

		public override int UniqueIdentity { get { return IDENTITY; } }

		/// <summary>
		/// Writes all nine fields with no mask. ReadPayload must read them in exactly this order,
		/// because the data carries no names.
		/// </summary>
		protected override BeardedManStudios.Forge.Networking.BMSByte WritePayload(BeardedManStudios.Forge.Networking.BMSByte data)
		{
			BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.MapBytes(data, _position);
			BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.MapBytes(data, _graphicsPosition);
			BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.MapBytes(data, _direction);
			BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.MapBytes(data, _input);
			BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.MapBytes(data, _grounded);
			BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.MapBytes(data, _emote);
			BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.MapBytes(data, _readyToSleep);
			BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.MapBytes(data, _completeOvernight);
			BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.MapBytes(data, _sleeping);

			return data;
		}

		/// <summary>
		/// Each value is read, set as both current and target so it applies at once, and has its
		/// events raised before the next field is read. A handler therefore sees earlier fields
		/// already updated and later ones not yet.
		/// </summary>
		protected override void ReadPayload(BeardedManStudios.Forge.Networking.BMSByte payload, ulong timestep)
		{
			_position = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<UnityEngine.Vector3>(payload);
			positionInterpolation.current = _position;
			positionInterpolation.target = _position;
			RunChange_position(timestep);
			_graphicsPosition = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<UnityEngine.Vector3>(payload);
			graphicsPositionInterpolation.current = _graphicsPosition;
			graphicsPositionInterpolation.target = _graphicsPosition;
			RunChange_graphicsPosition(timestep);
			_direction = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<byte>(payload);
			directionInterpolation.current = _direction;
			directionInterpolation.target = _direction;
			RunChange_direction(timestep);
			_input = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<UnityEngine.Vector2>(payload);
			inputInterpolation.current = _input;
			inputInterpolation.target = _input;
			RunChange_input(timestep);
			_grounded = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<bool>(payload);
			groundedInterpolation.current = _grounded;
			groundedInterpolation.target = _grounded;
			RunChange_grounded(timestep);
			_emote = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<byte>(payload);
			emoteInterpolation.current = _emote;
			emoteInterpolation.target = _emote;
			RunChange_emote(timestep);
			_readyToSleep = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<bool>(payload);
			readyToSleepInterpolation.current = _readyToSleep;
			readyToSleepInterpolation.target = _readyToSleep;
			RunChange_readyToSleep(timestep);
			_completeOvernight = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<bool>(payload);
			completeOvernightInterpolation.current = _completeOvernight;
			completeOvernightInterpolation.target = _completeOvernight;
			RunChange_completeOvernight(timestep);
			_sleeping = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<bool>(payload);
			sleepingInterpolation.current = _sleeping;
			sleepingInterpolation.target = _sleeping;
			RunChange_sleeping(timestep);
		}

		/// <summary>
		/// Example: with grounded and sleeping set, the mask is [0x10, 0x01]. The data is those two
		/// bytes, then a bool for grounded, then a bool for sleeping.
		/// </summary>
		protected override BeardedManStudios.Forge.Networking.BMSByte SerializeDirtyFields()
		{
			dirtyFieldsData.Clear();
			// Both mask bytes lead the data, so the reader knows which values follow.
			dirtyFieldsData.Append(_dirtyFields);

			if ((0x1 & _dirtyFields[0]) != 0)
				BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.MapBytes(dirtyFieldsData, _position);
			if ((0x2 & _dirtyFields[0]) != 0)
				BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.MapBytes(dirtyFieldsData, _graphicsPosition);
			if ((0x4 & _dirtyFields[0]) != 0)
				BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.MapBytes(dirtyFieldsData, _direction);
			if ((0x8 & _dirtyFields[0]) != 0)
				BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.MapBytes(dirtyFieldsData, _input);
			if ((0x10 & _dirtyFields[0]) != 0)
				BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.MapBytes(dirtyFieldsData, _grounded);
			if ((0x20 & _dirtyFields[0]) != 0)
				BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.MapBytes(dirtyFieldsData, _emote);
			if ((0x40 & _dirtyFields[0]) != 0)
				BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.MapBytes(dirtyFieldsData, _readyToSleep);
			if ((0x80 & _dirtyFields[0]) != 0)
				BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.MapBytes(dirtyFieldsData, _completeOvernight);
			// sleeping is tested in byte 1 and written last, after any byte 0 values.
			if ((0x1 & _dirtyFields[1]) != 0)
				BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.MapBytes(dirtyFieldsData, _sleeping);

			// Reset all the dirty fields
			for (int i = 0; i < _dirtyFields.Length; i++)
				_dirtyFields[i] = 0;

			// The mask was cleared just before this, so the next send holds only fields set again.
			return dirtyFieldsData;
		}

		// Read dirty fields and update the fields
		protected override void ReadDirtyFields(BeardedManStudios.Forge.Networking.BMSByte data, ulong timestep)
		{
			// Makes sure the two-byte mask buffer exists before it is filled.
			if (readDirtyFlags == null)
				Initialize();

			// Copies two mask bytes from the data's current position and moves past them; the
			// marked values follow in bit order.
			System.Buffer.BlockCopy(data.byteArr, data.StartIndex(), readDirtyFlags, 0, readDirtyFlags.Length);
			data.MoveStartIndex(readDirtyFlags.Length);

			if ((0x1 & readDirtyFlags[0]) != 0)
			{
				// With interpolation on, only the target and timestep change and no event fires;
				// InterpolateUpdate moves the field later.
				if (positionInterpolation.Enabled)
				{
					positionInterpolation.target = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<UnityEngine.Vector3>(data);
					positionInterpolation.Timestep = timestep;
				}
				else
				{
					// Without interpolation the new value applies at once and its events fire.
					_position = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<UnityEngine.Vector3>(data);
					RunChange_position(timestep);
				}
			}
			if ((0x2 & readDirtyFlags[0]) != 0)
			{
				if (graphicsPositionInterpolation.Enabled)
				{
					graphicsPositionInterpolation.target = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<UnityEngine.Vector3>(data);
					graphicsPositionInterpolation.Timestep = timestep;
				}
				else
				{
					_graphicsPosition = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<UnityEngine.Vector3>(data);
					RunChange_graphicsPosition(timestep);
				}
			}
			if ((0x4 & readDirtyFlags[0]) != 0)
			{
				if (directionInterpolation.Enabled)
				{
					directionInterpolation.target = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<byte>(data);
					directionInterpolation.Timestep = timestep;
				}
				else
				{
					_direction = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<byte>(data);
					RunChange_direction(timestep);
				}
			}
			if ((0x8 & readDirtyFlags[0]) != 0)
			{
				if (inputInterpolation.Enabled)
				{
					inputInterpolation.target = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<UnityEngine.Vector2>(data);
					inputInterpolation.Timestep = timestep;
				}
				else
				{
					_input = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<UnityEngine.Vector2>(data);
					RunChange_input(timestep);
				}
			}
			if ((0x10 & readDirtyFlags[0]) != 0)
			{
				if (groundedInterpolation.Enabled)
				{
					groundedInterpolation.target = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<bool>(data);
					groundedInterpolation.Timestep = timestep;
				}
				else
				{
					_grounded = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<bool>(data);
					RunChange_grounded(timestep);
				}
			}
			if ((0x20 & readDirtyFlags[0]) != 0)
			{
				if (emoteInterpolation.Enabled)
				{
					emoteInterpolation.target = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<byte>(data);
					emoteInterpolation.Timestep = timestep;
				}
				else
				{
					_emote = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<byte>(data);
					RunChange_emote(timestep);
				}
			}
			if ((0x40 & readDirtyFlags[0]) != 0)
			{
				if (readyToSleepInterpolation.Enabled)
				{
					readyToSleepInterpolation.target = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<bool>(data);
					readyToSleepInterpolation.Timestep = timestep;
				}
				else
				{
					_readyToSleep = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<bool>(data);
					RunChange_readyToSleep(timestep);
				}
			}
			if ((0x80 & readDirtyFlags[0]) != 0)
			{
				if (completeOvernightInterpolation.Enabled)
				{
					completeOvernightInterpolation.target = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<bool>(data);
					completeOvernightInterpolation.Timestep = timestep;
				}
				else
				{
					_completeOvernight = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<bool>(data);
					RunChange_completeOvernight(timestep);
				}
			}
			// Byte 1 is checked last, matching SerializeDirtyFields, so sleeping's value is the
			// final one in the data.
			if ((0x1 & readDirtyFlags[1]) != 0)
			{
				if (sleepingInterpolation.Enabled)
				{
					sleepingInterpolation.target = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<bool>(data);
					sleepingInterpolation.Timestep = timestep;
				}
				else
				{
					_sleeping = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<bool>(data);
					RunChange_sleeping(timestep);
				}
			}
		}

		public override void InterpolateUpdate()
		{
			// The owner writes these fields itself, so only other peers interpolate.
			if (IsOwner)
				return;

			// A field within 0.0015 of its target is left as it is.
			if (positionInterpolation.Enabled && !positionInterpolation.current.UnityNear(positionInterpolation.target, 0.0015f))
			{
				_position = (UnityEngine.Vector3)positionInterpolation.Interpolate();
			}
			if (graphicsPositionInterpolation.Enabled && !graphicsPositionInterpolation.current.UnityNear(graphicsPositionInterpolation.target, 0.0015f))
			{
				_graphicsPosition = (UnityEngine.Vector3)graphicsPositionInterpolation.Interpolate();
			}
			if (directionInterpolation.Enabled && !directionInterpolation.current.UnityNear(directionInterpolation.target, 0.0015f))
			{
				_direction = (byte)directionInterpolation.Interpolate();
			}
			if (inputInterpolation.Enabled && !inputInterpolation.current.UnityNear(inputInterpolation.target, 0.0015f))
			{
				_input = (UnityEngine.Vector2)inputInterpolation.Interpolate();
			}
			if (groundedInterpolation.Enabled && !groundedInterpolation.current.UnityNear(groundedInterpolation.target, 0.0015f))
			{
				// Bool fields go through the same Interpolate call and are cast back to bool.
				_grounded = (bool)groundedInterpolation.Interpolate();
			}
			if (emoteInterpolation.Enabled && !emoteInterpolation.current.UnityNear(emoteInterpolation.target, 0.0015f))
			{
				_emote = (byte)emoteInterpolation.Interpolate();
			}
			if (readyToSleepInterpolation.Enabled && !readyToSleepInterpolation.current.UnityNear(readyToSleepInterpolation.target, 0.0015f))
			{
				_readyToSleep = (bool)readyToSleepInterpolation.Interpolate();
			}
			if (completeOvernightInterpolation.Enabled && !completeOvernightInterpolation.current.UnityNear(completeOvernightInterpolation.target, 0.0015f))
			{
				_completeOvernight = (bool)completeOvernightInterpolation.Interpolate();
			}
			if (sleepingInterpolation.Enabled && !sleepingInterpolation.current.UnityNear(sleepingInterpolation.target, 0.0015f))
			{
				_sleeping = (bool)sleepingInterpolation.Interpolate();
			}
		}

		/// <summary>
		/// Two bytes, to match the two mask bytes the owner sends.
		/// </summary>
		private void Initialize()
		{
			if (readDirtyFlags == null)
				readDirtyFlags = new byte[2];

		}
		public PlayerNetworkObject() : base() { Initialize(); }
		public PlayerNetworkObject(BeardedManStudios.Forge.Networking.NetWorker networker, BeardedManStudios.Forge.Networking.INetworkBehavior networkBehavior = null, int createCode = 0, byte[] metadata = null) : base(networker, networkBehavior, createCode, metadata) { Initialize(); }
		/// <summary>
		/// NetworkManager's Factory uses this when another peer creates a player.
		/// </summary>
		public PlayerNetworkObject(BeardedManStudios.Forge.Networking.NetWorker networker, uint serverId, BeardedManStudios.Forge.Networking.Frame.FrameStream frame) : base(networker, serverId, frame) { Initialize(); }
	}
}
