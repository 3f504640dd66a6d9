/*
 * Base class for a networked player: it fixes an id table for 31 player RPCs, registers each RPC
 * with its argument types, and wires the behavior to its PlayerNetworkObject. Initialize runs once
 * per object. It binds the object, registers the helper RPCs and then the named ones, and
 * subscribes to destruction. For a non-owner it numbers child objects. It applies any position or
 * rotation packed in the metadata, and finally queues NetworkStart and the flush of buffered
 * create actions on the main thread. Concrete subclasses supply every RPC body, reading arguments
 * from RpcArgs in the registered type order.
 */
using BeardedManStudios.Forge.Networking;
using BeardedManStudios.Forge.Networking.Unity;
using BeardedManStudios.Forge.Networking.Frame;
using BeardedManStudios.Forge.Networking.Generated;
using UnityEngine;


namespace BeardedManStudios.Forge.Networking.Generated
{
	// Argument names per RPC, one inner list per RPC in the same order as the registrations and
	// constants below; an empty string marks an unnamed argument.
	[GeneratedRPCVariableNames("{\"types\":[[\"networkID\", \"styleData\", \"hat\", \"chest\", \"pants\", \"gloves\", \"back\"][\"MousePosition\", \"Meta\"][\"\"][\"x\", \"y\", \"z\", \"id\", \"scene\", \"meta\"][\"x\", \"y\", \"z\", \"width\", \"height\", \"scene\"][\"\", \"\", \"\", \"\"][\"\", \"\", \"\", \"\", \"\"][\"\", \"\", \"\", \"\", \"\"][\"x\", \"y\", \"scene\", \"meta\"][][\"petID\"][\"name\"][][\"\", \"\", \"\", \"\", \"\"][\"mountID\"][\"characterName\", \"message\"][\"\"][\"\"][\"\"][\"\"][\"item\"][\"sceneID\"][\"byte\"][\"MousePosition\", \"Meta\"][\"MousePosition\", \"Meta\"][\"item\"][\"item\"][\"\", \"\", \"\", \"\"][\"Node\", \"Active\"][\"PetData\", \"EventType\"][\"AnimalData\", \"EventType\"]]")]
	[GeneratedRPC("{\"types\":[[\"uint\", \"string\", \"ushort\", \"ushort\", \"ushort\", \"ushort\", \"ushort\"][\"Vector2\", \"byte[]\"][\"byte[]\"][\"int\", \"int\", \"int\", \"int\", \"byte\", \"byte[]\"][\"int\", \"int\", \"int\", \"int\", \"int\", \"byte\"][\"int\", \"int\", \"short\", \"byte\"][\"int\", \"int\", \"float\", \"float\", \"bool\"][\"int\", \"int\", \"float\", \"float\", \"bool\"][\"int\", \"int\", \"byte\", \"byte[]\"][][\"byte[]\"][\"string\"][][\"int\", \"int\", \"int\", \"byte\", \"byte[]\"][\"short\"][\"string\", \"string\"][\"byte[]\"][\"byte[]\"][\"byte[]\"][\"byte[]\"][\"ushort\"][\"short\"][\"byte\"][\"Vector2\", \"byte[]\"][\"Vector2\", \"byte[]\"][\"ushort\"][\"ushort\"][\"int\", \"int\", \"short\", \"byte\"][\"int\", \"bool\"][\"byte[]\", \"byte\"][\"byte[]\", \"byte\"]]")]
	public abstract class PlayerBehavior : NetworkBehavior
	{
		// Each id is the base offset 5 plus the RPC's position in the registration order in
		// Initialize, so RPC_SEND_PLAYER_STYLE_DATA is 5 and RPC_ANIMAL_EVENT is 35; inserting an
		// RPC in the middle shifts every later id.
		public const byte RPC_SEND_PLAYER_STYLE_DATA = 5 + 0;
		public const byte RPC_SEND_USE_ITEM = 5 + 1;
		public const byte RPC_WORLD_DATA = 5 + 2;
		public const byte RPC_PLACE_DECORATION = 5 + 3;
		public const byte RPC_DELETE_DECORATION = 5 + 4;
		public const byte RPC_FARM_TILE = 5 + 5;
		public const byte RPC_AXE_HIT = 5 + 6;
		public const byte RPC_PICKAXE_HIT = 5 + 7;
		public const byte RPC_SHAKE_TREE = 5 + 8;
		public const byte RPC_FLASH_JUMP = 5 + 9;
		public const byte RPC_SPAWN_PET = 5 + 10;
		public const byte RPC_LOADED_WORLD = 5 + 11;
		public const byte RPC_LOADED_SCENE = 5 + 12;
		public const byte RPC_UPDATE_DECORATION_META = 5 + 13;
		public const byte RPC_MOUNT = 5 + 14;
		public const byte RPC_CHAT_MESSAGE = 5 + 15;
		public const byte RPC_CREATE_ANIMAL = 5 + 16;
		public const byte RPC_DELETE_ANIMAL = 5 + 17;
		public const byte RPC_CREATE_PET = 5 + 18;
		public const byte RPC_DELETE_PET = 5 + 19;
		public const byte RPC_UPDATE_USE_ITEM = 5 + 20;
		public const byte RPC_UPDATE_SCENE_I_D = 5 + 21;
		public const byte RPC_SET_RACE = 5 + 22;
		public const byte RPC_SPELL1 = 5 + 23;
		public const byte RPC_SPELL2 = 5 + 24;
		public const byte RPC_UPDATE_SPELL1 = 5 + 25;
		public const byte RPC_UPDATE_SPELL2 = 5 + 26;
		public const byte RPC_PLACE_TILE = 5 + 27;
		public const byte RPC_SKILL_NODE_ACTIVE = 5 + 28;
		public const byte RPC_PET_EVENT = 5 + 29;
		public const byte RPC_ANIMAL_EVENT = 5 + 30;
		
		// Null until Initialize binds it; later code reads it without checking, so Initialize must
		// run first.
		public PlayerNetworkObject networkObject = null;

		// Binds obj to this behavior and sets up RPCs, destruction and initial transform; a second
		// call is a no-op once the bound object has AttachedBehavior set.
		public override void Initialize(NetworkObject obj)
		{
			// We have already initialized this object
			if (networkObject != null && networkObject.AttachedBehavior != null)
				return;
			
			// A reference cast, so an object of any other type throws InvalidCastException here
			// instead of yielding null.
			networkObject = (PlayerNetworkObject)obj;
			
			// Setting AttachedBehavior is what makes the guard above return on any later call.
			networkObject.AttachedBehavior = this;

			// Helper RPCs are registered before the player RPCs below.
			SetupHelperRpcs(networkObject);
			// Each name maps to the handler of the same name, and its typeof list gives the
			// argument order that handler must read from RpcArgs.
			networkObject.RegisterRpc("SendPlayerStyleData", SendPlayerStyleData, typeof(uint), typeof(string), typeof(ushort), typeof(ushort), typeof(ushort), typeof(ushort), typeof(ushort));
			networkObject.RegisterRpc("SendUseItem", SendUseItem, typeof(Vector2), typeof(byte[]));
			networkObject.RegisterRpc("WorldData", WorldData, typeof(byte[]));
			networkObject.RegisterRpc("PlaceDecoration", PlaceDecoration, typeof(int), typeof(int), typeof(int), typeof(int), typeof(byte), typeof(byte[]));
			networkObject.RegisterRpc("DeleteDecoration", DeleteDecoration, typeof(int), typeof(int), typeof(int), typeof(int), typeof(int), typeof(byte));
			networkObject.RegisterRpc("FarmTile", FarmTile, typeof(int), typeof(int), typeof(short), typeof(byte));
			networkObject.RegisterRpc("AxeHit", AxeHit, typeof(int), typeof(int), typeof(float), typeof(float), typeof(bool));
			networkObject.RegisterRpc("PickaxeHit", PickaxeHit, typeof(int), typeof(int), typeof(float), typeof(float), typeof(bool));
			networkObject.RegisterRpc("ShakeTree", ShakeTree, typeof(int), typeof(int), typeof(byte), typeof(byte[]));
			// FlashJump takes no arguments, and LoadedScene below takes none either.
			networkObject.RegisterRpc("FlashJump", FlashJump);
			networkObject.RegisterRpc("SpawnPet", SpawnPet, typeof(byte[]));
			networkObject.RegisterRpc("LoadedWorld", LoadedWorld, typeof(string));
			networkObject.RegisterRpc("LoadedScene", LoadedScene);
			networkObject.RegisterRpc("UpdateDecorationMeta", UpdateDecorationMeta, typeof(int), typeof(int), typeof(int), typeof(byte), typeof(byte[]));
			networkObject.RegisterRpc("Mount", Mount, typeof(short));
			networkObject.RegisterRpc("ChatMessage", ChatMessage, typeof(string), typeof(string));
			networkObject.RegisterRpc("CreateAnimal", CreateAnimal, typeof(byte[]));
			networkObject.RegisterRpc("DeleteAnimal", DeleteAnimal, typeof(byte[]));
			networkObject.RegisterRpc("CreatePet", CreatePet, typeof(byte[]));
			networkObject.RegisterRpc("DeletePet", DeletePet, typeof(byte[]));
			networkObject.RegisterRpc("UpdateUseItem", UpdateUseItem, typeof(ushort));
			networkObject.RegisterRpc("UpdateSceneID", UpdateSceneID, typeof(short));
			networkObject.RegisterRpc("SetRace", SetRace, typeof(byte));
			networkObject.RegisterRpc("Spell1", Spell1, typeof(Vector2), typeof(byte[]));
			networkObject.RegisterRpc("Spell2", Spell2, typeof(Vector2), typeof(byte[]));
			networkObject.RegisterRpc("UpdateSpell1", UpdateSpell1, typeof(ushort));
			networkObject.RegisterRpc("UpdateSpell2", UpdateSpell2, typeof(ushort));
			networkObject.RegisterRpc("PlaceTile", PlaceTile, typeof(int), typeof(int), typeof(short), typeof(byte));
			networkObject.RegisterRpc("SkillNodeActive", SkillNodeActive, typeof(int), typeof(bool));
			networkObject.RegisterRpc("PetEvent", PetEvent, typeof(byte[]), typeof(byte));
			networkObject.RegisterRpc("AnimalEvent", AnimalEvent, typeof(byte[]), typeof(byte));

			// DestroyGameObject removes this subscription itself when it runs.
			networkObject.onDestroy += DestroyGameObject;

			// Only non-owners number child objects, with consecutive ids starting just after this
			// object's id, so NetworkId 10 starts the children at 11. An id found in skipAttachIds
			// skips this step and is removed, so the skip applies once.
			if (!obj.IsOwner)
			{
				if (!skipAttachIds.ContainsKey(obj.NetworkId)){
					uint newId = obj.NetworkId + 1;
					ProcessOthers(gameObject.transform, ref newId);
				}
				else
					skipAttachIds.Remove(obj.NetworkId);
			}

			// When metadata is present, its first byte holds transform flags and must exist. Bit
			// 0x01 means a position follows and bit 0x02 means a rotation follows; a flags byte of
			// 0 skips both.
			if (obj.Metadata != null)
			{
				byte transformFlags = obj.Metadata[0];

				if (transformFlags != 0)
				{
					BMSByte metadataTransform = new BMSByte();
					metadataTransform.Clone(obj.Metadata);
					// Skips the flags byte so mapping starts at the first transform value.
					metadataTransform.MoveStartIndex(1);

					// With both bits set, the position is mapped before the rotation from the same
					// buffer, so the metadata must hold them in that order.
					if ((transformFlags & 0x01) != 0 && (transformFlags & 0x02) != 0)
					{
						// The transform is assigned inside a MainThreadManager.Run callback rather
						// than directly in Initialize.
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

			// NetworkStart runs first and FlushCreateActions second, inside one callback queued
			// after any transform callbacks above.
			MainThreadManager.Run(() =>
			{
				NetworkStart();
				networkObject.Networker.FlushCreateActions(networkObject);
			});
		}

		// Calls the base registration first, then releases this object's create buffer.
		protected override void CompleteRegistration()
		{
			base.CompleteRegistration();
			networkObject.ReleaseCreateBuffer();
		}

		// Creates a new PlayerNetworkObject with TempAttachCode and the given metadata, then
		// follows the same path as the overload above.
		public override void Initialize(NetWorker networker, byte[] metadata = null)
		{
			Initialize(new PlayerNetworkObject(networker, createCode: TempAttachCode, metadata: metadata));
		}

		// Runs when the network object is destroyed. It queues destruction of this GameObject, and
		// the empty catch drops any exception from Destroy. It then unsubscribes, so a single
		// subscription fires at most once.
		private void DestroyGameObject(NetWorker sender) 
		{
			MainThreadManager.Run(() => { try { Destroy(gameObject); } catch {} });
			networkObject.onDestroy -= DestroyGameObject; 
		}

		// Builds a PlayerNetworkObject tied to this behavior with the caller's create code and
		// metadata.
		public override NetworkObject CreateNetworkObject(NetWorker networker, int createCode, byte[] metadata = null)
		{
			return new PlayerNetworkObject(networker, this, createCode, metadata);
		}

		protected override void InitializedTransform()
		{
			networkObject.SnapInterpolations();
		}

		/// <summary>
		/// Arguments:
		/// uint networkID
		/// string styleData
		/// ushort hat
		/// ushort chest
		/// ushort pants
		/// ushort gloves
		/// ushort back
		/// </summary>
		public abstract void SendPlayerStyleData(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// Vector2 MousePosition
		/// byte[] Meta
		/// </summary>
		public abstract void SendUseItem(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// byte[] 
		/// </summary>
		public abstract void WorldData(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// int x
		/// int y
		/// int z
		/// int id
		/// byte scene
		/// byte[] meta
		/// </summary>
		public abstract void PlaceDecoration(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// int x
		/// int y
		/// int z
		/// int width
		/// int height
		/// byte scene
		/// </summary>
		public abstract void DeleteDecoration(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// int 
		/// int 
		/// short 
		/// byte 
		/// </summary>
		public abstract void FarmTile(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// int 
		/// int 
		/// float 
		/// float 
		/// bool 
		/// </summary>
		public abstract void AxeHit(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// int 
		/// int 
		/// float 
		/// float 
		/// bool 
		/// </summary>
		public abstract void PickaxeHit(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// int x
		/// int y
		/// byte scene
		/// byte[] meta
		/// </summary>
		public abstract void ShakeTree(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// 
		/// </summary>
		public abstract void FlashJump(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// byte[] petID
		/// </summary>
		public abstract void SpawnPet(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// string name
		/// </summary>
		public abstract void LoadedWorld(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// 
		/// </summary>
		public abstract void LoadedScene(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// int 
		/// int 
		/// int 
		/// byte 
		/// byte[] 
		/// </summary>
		public abstract void UpdateDecorationMeta(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// short mountID
		/// </summary>
		public abstract void Mount(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// string characterName
		/// string message
		/// </summary>
		public abstract void ChatMessage(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// byte[] 
		/// </summary>
		public abstract void CreateAnimal(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// byte[] 
		/// </summary>
		public abstract void DeleteAnimal(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// byte[] 
		/// </summary>
		public abstract void CreatePet(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// byte[] 
		/// </summary>
		public abstract void DeletePet(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// ushort item
		/// </summary>
		public abstract void UpdateUseItem(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// short sceneID
		/// </summary>
		public abstract void UpdateSceneID(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// byte byte
		/// </summary>
		public abstract void SetRace(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// Vector2 MousePosition
		/// byte[] Meta
		/// </summary>
		public abstract void Spell1(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// Vector2 MousePosition
		/// byte[] Meta
		/// </summary>
		public abstract void Spell2(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// ushort item
		/// </summary>
		public abstract void UpdateSpell1(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// ushort item
		/// </summary>
		public abstract void UpdateSpell2(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// int 
		/// int 
		/// short 
		/// byte 
		/// </summary>
		public abstract void PlaceTile(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// int Node
		/// bool Active
		/// </summary>
		public abstract void SkillNodeActive(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// byte[] PetData
		/// byte EventType
		/// </summary>
		public abstract void PetEvent(RpcArgs args);

		/// <summary>
		/// Arguments:
		/// byte[] AnimalData
		/// byte EventType
		/// </summary>
		public abstract void AnimalEvent(RpcArgs args);

	}
}
