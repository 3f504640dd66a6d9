/*
 * Spawns item pickups that bounce onto the ground, wait for the local player to touch them, then
 * fly to that player and hand over their contents. Spawn creates the object (through the
 * NetworkManager when one exists), calls Initialize to set the sprite, tweens and force, and sends
 * the same arguments to other clients, whose NetworkInitialize replays Initialize. Touching the
 * pickup calls GoToPlayer directly offline, or asks the server, which broadcasts GoToPlayer to
 * every client. The goToPlayer coroutine then moves the pickup, credits only the local player and
 * destroys it. Pickups survive scene loads but stay active only while their scene index matches
 * the active scene.
 */
namespace Wish
{
	using BeardedManStudios.Forge.Networking;
	using BeardedManStudios.Forge.Networking.Generated;
	using BeardedManStudios.Forge.Networking.Unity;
	using DG.Tweening;
	using DG.Tweening.Plugins.Options;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.Events;
	using ZeroFormatter;

	public class Pickup : PickupBehavior, IInitializeOnSceneLoad
	{
		#region Inspector Variables
		[SerializeField] private AudioClip _pickupSound;
		[SerializeField] private AudioClip _dropSound;

		[SerializeField] private SpriteRenderer meshGenerator;
		#endregion

		public Item Item { get; private set; }

		/// <summary>
		/// Raised at the end of goToPlayer, and only on the client whose player IsOwner, after the
		/// contents have been credited.
		/// </summary>
		public UnityAction OnReachedPlayer;

		private BounceAnimation _bounceAnimation;
		/// <summary>
		/// Active scene index captured at spawn; EnablePickup shows the pickup only while
		/// ScenePortalManager.ActiveSceneIndex equals it.
		/// </summary>
		public byte scene;
		private ushort amount;
		/// <summary>
		/// Seconds after startTime during which OnTriggerStay2D ignores the player, so a fresh or
		/// re-armed pickup is not collected the moment it appears.
		/// </summary>
		private float _pickupTime = 0.3f;
		private Player player;
		private Rigidbody2D rb;
		private float startTime;
		/// <summary>
		/// Set once a flight has started or was announced through NetworkInitialize; it blocks
		/// repeated GoToPlayer calls, trigger collection and server re-broadcasts.
		/// </summary>
		private bool _goingToPlayer;
		/// <summary>
		/// True after Drop until the local player leaves the trigger, so a player does not
		/// instantly re-collect what they just dropped.
		/// </summary>
		private bool dropped;
		private bool initialized;
		/// <summary>
		/// Tweens started by Initialize, kept so goToPlayer can kill them before it steers the
		/// pickup itself.
		/// </summary>
		private List<Tween> initializationTweens = new List<Tween>();

		/// <summary>
		/// The renderer stays hidden until Initialize assigns a sprite.
		/// </summary>
		private void Awake() => meshGenerator.enabled = false;

		#region Class Functions
		/// <summary>
		/// Called on scene load; it only re-applies the scene-based visibility.
		/// </summary>
		public void Initialize()
		{
			EnablePickup();
		}

		#endregion

		public int Order => 50;

		public enum BounceAnimation
		{
			Normal,
			Fish,
			Fall
		}

		#region Network Functions
		public override void NetworkInitialize(RpcArgs args)
        {
			// Reads arguments in the exact order Spawn sends them: serialized item, amount,
			// duration, spawn force, bounce byte, scene byte, home-in flag. Changing one side
			// without the other misreads every later value. The pickup time is fixed at 0.3 here.
			Initialize(ZeroFormatterSerializer.Deserialize<Item>(args.GetNext<byte[]>()), args.GetNext<ushort>(), args.GetNext<float>(), args.GetNext<Vector2>(), (BounceAnimation)args.GetNext<byte>(), 0.3f, args.GetNext<byte>(), args.GetNext<bool>());
		}

		public override void GoToPlayer(RpcArgs args)
		{
			// Resolves the collecting player from its network ID, so every client steers toward
			// the same player.
			player = NetworkGameManager.FindByID<Player>(args.GetNext<uint>());
			this.GoToPlayer();
		}

		public override void RequestGoToPlayer(RpcArgs args)
		{
			// Handled on the server; the flag check drops duplicate requests when several clients
			// touch the same pickup.
			if (!_goingToPlayer) SendNetworkGoToPlayer(args.GetNext<uint>());
		}

		public static Pickup Spawn(float x, float y, float z, Item item, int amount = 1, bool homeIn = false, float homeInDelay = 0.4f, BounceAnimation bounceAnimation = BounceAnimation.Normal, float pickupTime = 0.3f, float spawnForce = 250f, bool localOnly = false)
		{
			// An item the database rejects yields null, so callers must handle a null result.
			if (!ItemDatabase.ValidID(item.ID()))
			{
				return null;
			}
			GameObject pickupObject;
			// The z coordinate comes from GameManager depth at x, y.
			float depth = GameManager.Instance.Depth(new Vector2(x, y));
			if (NetworkManager.Instance)
			{
				pickupObject = NetworkManager.Instance.InstantiatePickup(position: new Vector3(x, y, depth)).gameObject;
			}
			else
			{
				pickupObject = Instantiate(Prefabs.Instance.Pickup, new Vector3(x, y, depth), Quaternion.identity).gameObject;
			}

			Pickup pickup = pickupObject.GetComponent<Pickup>();

			float duration = Random.Range(0.2f, 0.3f);
			// Duration and force are rolled once here and later sent unchanged to other clients,
			// so every client plays the same bounce.
			Vector2 randomSpawnForce = new Vector2(Random.Range(-spawnForce, spawnForce), Random.Range(-spawnForce, spawnForce));
			pickup.Initialize(item, (ushort)amount, duration, randomSpawnForce, bounceAnimation, pickupTime, (byte)ScenePortalManager.ActiveSceneIndex);
			if (NetworkManager.Instance && !localOnly)
			{
				// Other clients are told only after networkStarted fires; the callback is queued
				// to the main thread's FixedUpdate through MainThreadManager.
				pickup.networkStarted += (behavior) => MainThreadManager.Run(() =>
				{
					pickup.networkObject.SendRpc(5, Receivers.Others, ZeroFormatterSerializer.Serialize(item), (ushort)amount, duration, randomSpawnForce, (byte)bounceAnimation, (byte)ScenePortalManager.ActiveSceneIndex, homeIn);
					// For home-in pickups the spawner also broadcasts the flight so other clients
					// animate it toward this player.
					if (homeIn) pickup.SendNetworkGoToPlayer(Player.Instance.ID);
				}, MainThreadManager.UpdateType.FixedUpdate);
			}
			if (homeIn)
			{
				// Locally the flight starts after homeInDelay seconds, 0.4 by default, toward this
				// client's player.
				pickup.player = Player.Instance;
				pickup.GoToPlayer(homeInDelay);
			}
			return pickup;
		}

		public static Pickup Spawn(Vector3 position, Item item, int amount = 1, bool homeIn = false, float homeInDelay = 0.4f, BounceAnimation bounceAnimation = BounceAnimation.Normal, float pickupTime = 0.3f, float spawnForce = 250f, bool localOnly = false)
		{
			return Spawn(position.x, position.y, position.z, item, amount, homeIn, homeInDelay, bounceAnimation, pickupTime, spawnForce, localOnly);
		}

		public static Pickup Spawn(Vector3 position, int id, int amount = 1, bool homeIn = false, float homeInDelay = 0.4f, BounceAnimation bounceAnimation = BounceAnimation.Normal, float pickupTime = 0.3f, float spawnForce = 250f, bool localOnly = false)
		{
			return Spawn(position.x, position.y, position.z, id, amount, homeIn, homeInDelay, bounceAnimation, pickupTime, spawnForce, localOnly);
		}

		public static Pickup Spawn(float x, float y, float z, int id, int amount = 1, bool homeIn = false, float homeInDelay = 0.4f, BounceAnimation bounceAnimation = BounceAnimation.Normal, float pickupTime = 0.3f, float spawnForce = 250f, bool localOnly = false)
		{
			if (!ItemDatabase.ValidID(id))
			{
				return null;
			}
			ItemData data = ItemDatabase.GetItemData(id);
			// A fresh Item is generated from the item data, and the Item overload does the rest.
			return Spawn(x, y, z, data.GenerateItem(), amount, homeIn, homeInDelay, bounceAnimation, pickupTime, spawnForce, localOnly);
		}

		public void Initialize(Item item, ushort amount, float duration, Vector2 spawnForce, BounceAnimation bounceAnimation = BounceAnimation.Normal, float pickupTime = 0.3f, byte scene = 1, bool goingToPlayer = false)
		{
			// Later calls are ignored, so tweens, force and the destroy timer are applied only
			// once per pickup.
			if (initialized)
			{
				return;
			}
			this.Item = item;
			this.amount = amount;
			startTime = Time.time;
			_pickupTime = pickupTime;
			this.scene = scene;
			// Item ID 0 shows the coins sprite instead of a database icon.
			meshGenerator.sprite = item.ID() != 0 ? ItemDatabase.GetItemData(item).icon : Prefabs.Instance.coins;
			meshGenerator.enabled = true;
			if (goingToPlayer)
			{
				_goingToPlayer = true;
			}
			ItemData itemData = ItemDatabase.GetItemData(item.ID());
			// Shifts the sprite child horizontally by the icon pivot: x = (0.5 - pivot.x / 24) *
			// width / -24, so pivot.x 0 with width 24 gives -0.5, and pivot.x 12 gives 0.
			transform.GetChild(0).localPosition = new Vector2((0.5f - itemData.icon.pivot.x / 24) * (itemData.icon.rect.max.x - itemData.icon.rect.min.x) / -24, 0);

			initializationTweens.Clear();

			float recalculatedDepth = GameManager.Instance.Depth(transform.position);
			switch (bounceAnimation)
			{
				case BounceAnimation.Normal:
					// A rolled duration of 0.3 becomes 0.198: the pickup moves -0.594 in z over
					// 0.396 s, then after that delay +0.594 over 0.792 s with a bounce ease. Both
					// moves are relative, so z ends where it began.
					duration *= 0.66f;
					// Z Axis Gravity
					initializationTweens.Add(transform.DOLocalMoveZ(-duration * 3, duration * 2).SetEase(Ease.OutQuad).SetRelative());
					initializationTweens.Add(transform.DOLocalMoveZ(duration * 3, duration * 4).SetEase(Ease.OutBounce).SetDelay(duration * 2).SetRelative());

					// Spawn Force
					rb = GetComponent<Rigidbody2D>();
					rb.AddForce(spawnForce);
					break;
				case BounceAnimation.Fall:
					// One tween carries z from its current local value to the ground depth, while
					// two others add a hop of duration * 3 that cancels out. On completion z snaps
					// to the depth sampled before the switch.
					initializationTweens.Add(transform.DOBlendableLocalMoveBy(new Vector3(0, 0, -transform.localPosition.z + GameManager.Instance.Depth(transform.position)), duration * 2).SetEase(Ease.InQuad));
					initializationTweens.Add(transform.DOBlendableLocalMoveBy(new Vector3(0, 0, -duration * 3), duration * 2).SetEase(Ease.OutQuad));
					initializationTweens.Add(transform.DOBlendableLocalMoveBy(new Vector3(0, 0, duration * 3), duration * 4).SetEase(Ease.OutBounce).SetDelay(duration * 2).OnComplete(() => transform.position = new Vector3(transform.position.x, transform.position.y, recalculatedDepth)));

					rb = GetComponent<Rigidbody2D>();
					// The y force always points down: a spawn force y of 100 or -100 gives -425.
					rb.AddForce(new Vector2(spawnForce.x, -Mathf.Abs(spawnForce.y / 2) - 375));

					transform.Find("Hitbox").gameObject.SetActive(false);
					break;
			}

			// Idle hover on the sprite child, looping forever between its z and -0.175 over 1.33
			// s; the random start delay keeps neighbouring pickups out of step.
			initializationTweens.Add(transform.GetChild(0).DOLocalMoveZ(-0.175f, 1.33f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine).SetDelay(Random.Range(0f, 1.33f)));

			this._bounceAnimation = bounceAnimation;
			AudioManager.Instance.PlayOneShot(_dropSound, transform.position, 0.25f, 0.1f);
			// Kept across scene loads; EnablePickup hides it in other scenes, and Destroy removes
			// it after 600 seconds if nobody collects it.
			DontDestroyOnLoad(gameObject);
			Destroy(gameObject, 600);
			EnablePickup();
			initialized = true;
		}

		public void GoToPlayer(float delay = 0f)
		{
			if (!_goingToPlayer)
			{
				_goingToPlayer = true;
				// The flag is set at once, so later calls are ignored even during the delay. The
				// coroutine starts only if the object still exists and is active when the delay
				// ends.
				DOVirtual.DelayedCall(delay, () => { if (gameObject && isActiveAndEnabled) StartCoroutine(goToPlayer()); });
			}
		}

		private void SendNetworkGoToPlayer(uint playerID)
		{
			// Sent to all receivers, so every client runs GoToPlayer(RpcArgs) with the same player
			// ID.
			networkObject.SendRpc(6, Receivers.All, playerID);
		}

		private void RequestGoToPlayer()
		{
			// The server decides in RequestGoToPlayer(RpcArgs) whether to broadcast the flight.
			networkObject.SendRpc(7, Receivers.Server, Player.Instance.ID);
		}

		public void DestroyPickup()
		{
			// In multiplayer only the collecting client destroys the network object; other
			// clients, and single player, destroy their local copy.
			if (GameManager.Multiplayer && player == Player.Instance)
			{
				networkObject.Destroy();
			}
			else
			{
				Destroy(gameObject);
			}
		}
		#endregion

		public void Drop()
		{
			dropped = true;
		}

		private void OnTriggerStay2D(Collider2D collision)
		{
			if (dropped)
				return;
			if (_goingToPlayer)
				return;
			// Collection needs: not dropped, not already flying, and past the pickup delay. Fish
			// pickups never collect by touch; they only move through GoToPlayer.
			if (Time.time - startTime < _pickupTime || _bounceAnimation == BounceAnimation.Fish)
				return;
			if (collision.gameObject.tag.Equals("Player"))
			{
				Player playerScript = collision.gameObject.GetComponent<Player>();
				// Only the local player collects, and only if the whole amount fits in the
				// inventory, so a partial fit leaves the pickup on the ground.
				if (Item != null && playerScript && playerScript == Player.Instance && playerScript.Inventory.CanAcceptFullItemStack(Item, amount))
				{
					if (GameManager.Multiplayer)
					{
						RequestGoToPlayer();
					}
					else
					{
						this.player = playerScript;
						GoToPlayer();
					}
				}
			}
		}

		private void OnTriggerExit2D(Collider2D collision)
		{
			if (!dropped)
				return;
			if (collision.gameObject.tag.Equals("Player"))
			{
				if (collision.gameObject.GetComponent<Player>() == Player.Instance)
				{
					dropped = false;
					// Restarts the pickup delay, so the player must wait _pickupTime after leaving
					// before re-collecting.
					startTime = Time.time;
				}
			}
		}

		private IEnumerator goToPlayer()
		{
			// Colliders on the object and its children are turned off so the triggers stop firing
			// during the flight.
			foreach (Collider2D col in GetComponents<Collider2D>())
			{
				col.enabled = false;
			}
			foreach (Collider2D col in GetComponentsInChildren<Collider2D>())
			{
				col.enabled = false;
			}

			// Spawn tweens are killed so they don't fight the velocity or the fish tweens.
			foreach (var tween in initializationTweens)
				tween?.Kill();

			AudioManager.Instance.PlayOneShot(_pickupSound, transform.position, 0.25f, 0.1f);

			float distance = 10f;
			int count = 1;
			switch (_bounceAnimation)
			{
				case BounceAnimation.Normal:
					// Each fixed step aims at the player's graphics position plus 0.4 / count
					// above it, at speed 2 + count: step 1 moves at 3 aimed 0.4 up, step 2 at 4
					// aimed 0.2 up. The loop ends within 0.7 units or after 30 steps.
					do
					{
						if (!player || !transform || !rb || !gameObject)
						{
							// A missing player, transform or body destroys the pickup and leaves
							// the loop.
							DestroyPickup();
							break;
						}
						Vector3 additionalPathfinding = new Vector2(player.GraphicsPosition.x - transform.position.x, player.GraphicsPosition.y + 0.4f / count - transform.position.y);
						distance = additionalPathfinding.magnitude;
						rb.velocity = additionalPathfinding.normalized * (2 + count++);
						yield return new WaitForFixedUpdate();
					} while (distance > 0.7f && count <= 30);
					break;
				case BounceAnimation.Fish:
					// The rigidbody is removed, and the pickup glides linearly to the player over
					// 0.85 s while moving -2.875 in z and then +2, ending 0.875 nearer in z.
					Destroy(rb);
					transform.localScale = Vector3.one;
					transform.position = new Vector3(transform.position.x, transform.position.y, player.Graphics.position.z - 0);
					transform.DOBlendableLocalMoveBy(new Vector3(player.Graphics.position.x - transform.position.x, player.transform.position.y - transform.position.y, 0), 0.85f).SetEase(Ease.Linear);
					transform.DOBlendableLocalMoveBy(new Vector3(0, 0, -2.875f), 0.44625f).SetEase(Ease.OutSine);
					transform.DOBlendableLocalMoveBy(new Vector3(0, 0, 2f), 0.40375f).SetDelay(0.40375f).SetEase(Ease.InSine);

					if (player.IsOwner)
					{
						// The owner switches to an item-hold pose 0.625 s into the glide.
						DOVirtual.DelayedCall(0.625f, () =>
						{
							player.SetPlayerAnimation(new PlayerAnimation { facingDirection = Direction.South, hold = WeaponHold.NoGrip, swing = SwingAnimation.ItemHold });
						});
					}

					// Waits 0.833 s, a little under the 0.85 s glide, before crediting.
					yield return new WaitForSeconds(0.83300006f);
					break;
			}

			// Each client credits only its own player, so a pickup flown to someone else changes
			// nothing here.
			if (player == Player.Instance)
			{
				// Three reserved IDs go to player totals instead of the inventory; any other ID
				// adds amount copies of Item.
				switch (Item.ID())
				{
					case 60000:
						Player.Instance.AddMoney(amount, true);
						break;
					case 60001:
						Player.Instance.AddOrbs(amount);
						break;
					case 60002:
						Player.Instance.AddTickets(amount);
						break;
					default:
						player.Inventory.AddItem(Item, amount, 0, true);
						break;
				}
			}

			// Fish pickups skip this destroy.
			if (_bounceAnimation != BounceAnimation.Fish)
			{
				DestroyPickup();
			}

			if (player.IsOwner)
			{
				OnReachedPlayer?.Invoke();
			}
		}

		private void EnablePickup()
		{
			// Deactivates the pickup when its scene is not the active one; Initialize() re-checks
			// on each later scene load.
			gameObject.SetActive(scene == ScenePortalManager.ActiveSceneIndex);
		}
	}
}
