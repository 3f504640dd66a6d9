/*
 * Replicated state of a fish. Each of five fields has a setter that marks one bit in a one-byte
 * dirty mask, a typed change event, and an interpolator that starts disabled. The owner's
 * SerializeDirtyFields writes the mask and only the marked values, in bit order, then clears the
 * mask; ReadDirtyFields on other peers reads the mask and the same values in the same order.
 * WritePayload and ReadPayload carry every field in one fixed order as a full snapshot. Non-owners
 * move interpolating fields toward their targets in InterpolateUpdate.
 */
using BeardedManStudios.Forge.Networking.Unity;

namespace BeardedManStudios.Forge.Networking.Generated
{
	[GeneratedInterpol("{\"inter\":[0,0,0,0,0]")]
	public class FishNetworkObject : NetworkObject
	{
		/// <summary>
		/// Must differ from every other network object's identity, because NetworkManager's Prefabs
		/// and Factory switch on it to pick the fish prefabs and this type.
		/// </summary>
		public const int IDENTITY = 4;

		/// <summary>
		/// One bit per field: 0x1 sceneID, 0x2 position, 0x4 facingDirection, 0x8 velocity, 0x10
		/// aiState. All five bits fit in this single byte.
		/// </summary>
		private byte[] _dirtyFields = new byte[1];

		#pragma warning disable 0067
		/// <summary>
		/// Every RunChange method raises this with the field's name, right after the field's own
		/// event.
		/// </summary>
		public event FieldChangedEvent fieldAltered;
		#pragma warning restore 0067
		[ForgeGeneratedField]
		private byte _sceneID;
		public event FieldEvent<byte> sceneIDChanged;
		/// <summary>
		/// Disabled when created, so incoming values are assigned directly unless some code enables
		/// it.
		/// </summary>
		public Interpolated<byte> sceneIDInterpolation = new Interpolated<byte>() { LerpT = 0f, Enabled = false };
		public byte sceneID
		{
			get { return _sceneID; }
			// A value equal to the current one neither marks the bit nor sets hasDirtyFields; call
			// SetsceneIDDirty to resend it.
			set
			{
				// Don't do anything if the value is the same
				if (_sceneID == value)
					return;

				// Mark the field as dirty for the network to transmit
				_dirtyFields[0] |= 0x1;
				_sceneID = value;
				hasDirtyFields = true;
			}
		}

		/// <summary>
		/// Marks the field for the next SerializeDirtyFields without changing its value.
		/// </summary>
		public void SetsceneIDDirty()
		{
			_dirtyFields[0] |= 0x1;
			hasDirtyFields = true;
		}

		/// <summary>
		/// Called only from ReadPayload and ReadDirtyFields, so the owner's own setter writes raise
		/// no events.
		/// </summary>
		private void RunChange_sceneID(ulong timestep)
		{
			if (sceneIDChanged != null) sceneIDChanged(_sceneID, timestep);
			if (fieldAltered != null) fieldAltered("sceneID", _sceneID, timestep);
		}
		[ForgeGeneratedField]
		private UnityEngine.Vector3 _position;
		public event FieldEvent<UnityEngine.Vector3> positionChanged;
		public BeardedManStudios.Forge.Networking.Unity.InterpolateVector3 positionInterpolation = new BeardedManStudios.Forge.Networking.Unity.InterpolateVector3() { LerpT = 0f, Enabled = false };
		public UnityEngine.Vector3 position
		{
			get { return _position; }
			// Unity's Vector3 == is approximate, so a move smaller than its tolerance is not
			// marked dirty and not sent.
			set
			{
				// Don't do anything if the value is the same
				if (_position == value)
					return;

				// Mark the field as dirty for the network to transmit
				_dirtyFields[0] |= 0x2;
				_position = value;
				hasDirtyFields = true;
			}
		}

		public void SetpositionDirty()
		{
			_dirtyFields[0] |= 0x2;
			hasDirtyFields = true;
		}

		private void RunChange_position(ulong timestep)
		{
			if (positionChanged != null) positionChanged(_position, timestep);
			if (fieldAltered != null) fieldAltered("position", _position, timestep);
		}
		[ForgeGeneratedField]
		private byte _facingDirection;
		public event FieldEvent<byte> facingDirectionChanged;
		public Interpolated<byte> facingDirectionInterpolation = new Interpolated<byte>() { LerpT = 0f, Enabled = false };
		public byte facingDirection
		{
			get { return _facingDirection; }
			set
			{
				// Don't do anything if the value is the same
				if (_facingDirection == value)
					return;

				// Mark the field as dirty for the network to transmit
				_dirtyFields[0] |= 0x4;
				_facingDirection = value;
				hasDirtyFields = true;
			}
		}

		public void SetfacingDirectionDirty()
		{
			_dirtyFields[0] |= 0x4;
			hasDirtyFields = true;
		}

		private void RunChange_facingDirection(ulong timestep)
		{
			if (facingDirectionChanged != null) facingDirectionChanged(_facingDirection, timestep);
			if (fieldAltered != null) fieldAltered("facingDirection", _facingDirection, timestep);
		}
		[ForgeGeneratedField]
		private UnityEngine.Vector2 _velocity;
		public event FieldEvent<UnityEngine.Vector2> velocityChanged;
		public BeardedManStudios.Forge.Networking.Unity.InterpolateVector2 velocityInterpolation = new BeardedManStudios.Forge.Networking.Unity.InterpolateVector2() { LerpT = 0f, Enabled = false };
		/// <summary>
		/// Vector2 == has the same tolerance, so tiny velocity changes are not sent.
		/// </summary>
		public UnityEngine.Vector2 velocity
		{
			get { return _velocity; }
			set
			{
				// Don't do anything if the value is the same
				if (_velocity == value)
					return;

				// Mark the field as dirty for the network to transmit
				_dirtyFields[0] |= 0x8;
				_velocity = value;
				hasDirtyFields = true;
			}
		}

		public void SetvelocityDirty()
		{
			_dirtyFields[0] |= 0x8;
			hasDirtyFields = true;
		}

		private void RunChange_velocity(ulong timestep)
		{
			if (velocityChanged != null) velocityChanged(_velocity, timestep);
			if (fieldAltered != null) fieldAltered("velocity", _velocity, timestep);
		}
		[ForgeGeneratedField]
		private byte _aiState;
		public event FieldEvent<byte> aiStateChanged;
		public Interpolated<byte> aiStateInterpolation = new Interpolated<byte>() { LerpT = 0f, Enabled = false };
		public byte aiState
		{
			get { return _aiState; }
			set
			{
				// Don't do anything if the value is the same
				if (_aiState == value)
					return;

				// Mark the field as dirty for the network to transmit
				_dirtyFields[0] |= 0x10;
				_aiState = value;
				hasDirtyFields = true;
			}
		}

		public void SetaiStateDirty()
		{
			_dirtyFields[0] |= 0x10;
			hasDirtyFields = true;
		}

		private void RunChange_aiState(ulong timestep)
		{
			if (aiStateChanged != null) aiStateChanged(_aiState, timestep);
			if (fieldAltered != null) fieldAltered("aiState", _aiState, timestep);
		}

		/// <summary>
		/// Snaps after ownership moves, so a non-owner does not glide from a stale current value.
		/// </summary>
		protected override void OwnershipChanged()
		{
			base.OwnershipChanged();
			SnapInterpolations();
		}
		
		/// <summary>
		/// Sets each interpolator's current to its target, ending any glide in progress; the stored
		/// field values are not touched.
		/// </summary>
		public void SnapInterpolations()
		{
			sceneIDInterpolation.current = sceneIDInterpolation.target;
			positionInterpolation.current = positionInterpolation.target;
			facingDirectionInterpolation.current = facingDirectionInterpolation.target;
			velocityInterpolation.current = velocityInterpolation.target;
			aiStateInterpolation.current = aiStateInterpolation.target;
		}

		public override int UniqueIdentity { get { return IDENTITY; } }

		/// <summary>
		/// The order here must match ReadPayload exactly, because values carry no names: sceneID,
		/// position, facingDirection, velocity, aiState.
		/// </summary>
		protected override BeardedManStudios.Forge.Networking.BMSByte WritePayload(BeardedManStudios.Forge.Networking.BMSByte data)
		{
			BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.MapBytes(data, _sceneID);
			BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.MapBytes(data, _position);
			BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.MapBytes(data, _facingDirection);
			BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.MapBytes(data, _velocity);
			BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.MapBytes(data, _aiState);

			return data;
		}

		/// <summary>
		/// Setting both current and target makes the snapshot take effect at once, with no glide
		/// from an older value. Each field's events fire right after that field is read.
		/// </summary>
		protected override void ReadPayload(BeardedManStudios.Forge.Networking.BMSByte payload, ulong timestep)
		{
			_sceneID = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<byte>(payload);
			sceneIDInterpolation.current = _sceneID;
			sceneIDInterpolation.target = _sceneID;
			RunChange_sceneID(timestep);
			_position = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<UnityEngine.Vector3>(payload);
			positionInterpolation.current = _position;
			positionInterpolation.target = _position;
			RunChange_position(timestep);
			_facingDirection = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<byte>(payload);
			facingDirectionInterpolation.current = _facingDirection;
			facingDirectionInterpolation.target = _facingDirection;
			RunChange_facingDirection(timestep);
			_velocity = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<UnityEngine.Vector2>(payload);
			velocityInterpolation.current = _velocity;
			velocityInterpolation.target = _velocity;
			RunChange_velocity(timestep);
			_aiState = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<byte>(payload);
			aiStateInterpolation.current = _aiState;
			aiStateInterpolation.target = _aiState;
			RunChange_aiState(timestep);
		}

		/// <summary>
		/// Example: after position and aiState are set, the mask is 0x12, and the data is that
		/// byte, then a Vector3, then a byte. The mask is cleared afterwards, so a value not set
		/// again is not resent.
		/// </summary>
		protected override BeardedManStudios.Forge.Networking.BMSByte SerializeDirtyFields()
		{
			// dirtyFieldsData is reused across calls, so it is cleared before each write.
			dirtyFieldsData.Clear();
			dirtyFieldsData.Append(_dirtyFields);

			if ((0x1 & _dirtyFields[0]) != 0)
				BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.MapBytes(dirtyFieldsData, _sceneID);
			if ((0x2 & _dirtyFields[0]) != 0)
				BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.MapBytes(dirtyFieldsData, _position);
			if ((0x4 & _dirtyFields[0]) != 0)
				BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.MapBytes(dirtyFieldsData, _facingDirection);
			if ((0x8 & _dirtyFields[0]) != 0)
				BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.MapBytes(dirtyFieldsData, _velocity);
			if ((0x10 & _dirtyFields[0]) != 0)
				BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.MapBytes(dirtyFieldsData, _aiState);

			// Reset all the dirty fields
			for (int i = 0; i < _dirtyFields.Length; i++)
				_dirtyFields[i] = 0;

			return dirtyFieldsData;
		}

		// Read dirty fields and update the fields
		protected override void ReadDirtyFields(BeardedManStudios.Forge.Networking.BMSByte data, ulong timestep)
		{
			// Makes sure the mask buffer exists before it is filled.
			if (readDirtyFlags == null)
				Initialize();

			// Copies as many mask bytes as readDirtyFlags holds, starting at the data's current
			// position, then moves past them; the marked values follow in bit order.
			System.Buffer.BlockCopy(data.byteArr, data.StartIndex(), readDirtyFlags, 0, readDirtyFlags.Length);
			data.MoveStartIndex(readDirtyFlags.Length);

			if ((0x1 & readDirtyFlags[0]) != 0)
			{
				// With interpolation on, only the target and timestep change and no event fires;
				// InterpolateUpdate moves the field later.
				if (sceneIDInterpolation.Enabled)
				{
					sceneIDInterpolation.target = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<byte>(data);
					sceneIDInterpolation.Timestep = timestep;
				}
				else
				{
					// Without interpolation the field takes the value at once and its events fire.
					_sceneID = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<byte>(data);
					RunChange_sceneID(timestep);
				}
			}
			if ((0x2 & readDirtyFlags[0]) != 0)
			{
				if (positionInterpolation.Enabled)
				{
					positionInterpolation.target = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<UnityEngine.Vector3>(data);
					positionInterpolation.Timestep = timestep;
				}
				else
				{
					_position = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<UnityEngine.Vector3>(data);
					RunChange_position(timestep);
				}
			}
			if ((0x4 & readDirtyFlags[0]) != 0)
			{
				if (facingDirectionInterpolation.Enabled)
				{
					facingDirectionInterpolation.target = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<byte>(data);
					facingDirectionInterpolation.Timestep = timestep;
				}
				else
				{
					_facingDirection = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<byte>(data);
					RunChange_facingDirection(timestep);
				}
			}
			if ((0x8 & readDirtyFlags[0]) != 0)
			{
				if (velocityInterpolation.Enabled)
				{
					velocityInterpolation.target = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<UnityEngine.Vector2>(data);
					velocityInterpolation.Timestep = timestep;
				}
				else
				{
					_velocity = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<UnityEngine.Vector2>(data);
					RunChange_velocity(timestep);
				}
			}
			if ((0x10 & readDirtyFlags[0]) != 0)
			{
				if (aiStateInterpolation.Enabled)
				{
					aiStateInterpolation.target = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<byte>(data);
					aiStateInterpolation.Timestep = timestep;
				}
				else
				{
					_aiState = BeardedManStudios.Forge.Networking.Unity.UnityObjectMapper.Instance.Map<byte>(data);
					RunChange_aiState(timestep);
				}
			}
		}

		/// <summary>
		/// The owner sets these fields itself, so only other peers interpolate.
		/// </summary>
		public override void InterpolateUpdate()
		{
			if (IsOwner)
				return;

			// A field whose current value is within 0.0015 of its target is left as it is.
			if (sceneIDInterpolation.Enabled && !sceneIDInterpolation.current.UnityNear(sceneIDInterpolation.target, 0.0015f))
			{
				_sceneID = (byte)sceneIDInterpolation.Interpolate();
			}
			if (positionInterpolation.Enabled && !positionInterpolation.current.UnityNear(positionInterpolation.target, 0.0015f))
			{
				_position = (UnityEngine.Vector3)positionInterpolation.Interpolate();
			}
			if (facingDirectionInterpolation.Enabled && !facingDirectionInterpolation.current.UnityNear(facingDirectionInterpolation.target, 0.0015f))
			{
				_facingDirection = (byte)facingDirectionInterpolation.Interpolate();
			}
			if (velocityInterpolation.Enabled && !velocityInterpolation.current.UnityNear(velocityInterpolation.target, 0.0015f))
			{
				_velocity = (UnityEngine.Vector2)velocityInterpolation.Interpolate();
			}
			if (aiStateInterpolation.Enabled && !aiStateInterpolation.current.UnityNear(aiStateInterpolation.target, 0.0015f))
			{
				_aiState = (byte)aiStateInterpolation.Interpolate();
			}
		}

		/// <summary>
		/// Length 1 matches _dirtyFields, which is the mask size the owner sends.
		/// </summary>
		private void Initialize()
		{
			if (readDirtyFlags == null)
				readDirtyFlags = new byte[1];

		}
		public FishNetworkObject() : base() { Initialize(); }
		public FishNetworkObject(BeardedManStudios.Forge.Networking.NetWorker networker, BeardedManStudios.Forge.Networking.INetworkBehavior networkBehavior = null, int createCode = 0, byte[] metadata = null) : base(networker, networkBehavior, createCode, metadata) { Initialize(); }
		/// <summary>
		/// NetworkManager's Factory uses this when another peer creates a fish.
		/// </summary>
		public FishNetworkObject(BeardedManStudios.Forge.Networking.NetWorker networker, uint serverId, BeardedManStudios.Forge.Networking.Frame.FrameStream frame) : base(networker, serverId, frame) { Initialize(); }
	}
}
