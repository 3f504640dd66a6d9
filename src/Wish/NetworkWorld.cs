/*
 * Syncs world state between peers over the WorldNetworkObject. The owner copies the save's world
 * clock into the networked day, hour and minute every frame, and the other peers rebuild their
 * clock from those values. Local GameSave events for world progress and for coins, tickets and
 * orbs are forwarded to the other peers as RPCs. Incoming RPCs apply the same changes to the local
 * save on the main thread. A request and accept pair lets a client ask the server to claim a
 * one-time world flag.
 */
using System;
using BeardedManStudios.Forge.Networking;
using BeardedManStudios.Forge.Networking.Unity;
using UnityEngine;

namespace Wish
{
	public class NetworkWorld : BeardedManStudios.Forge.Networking.Generated.WorldBehavior
	{
        /// <summary>
        /// Raised on the requesting peer, with the request id, when the server accepts a
        /// RequestFunction.
        /// </summary>
        public UnityEngine.Events.UnityAction<ushort> onAcceptFunctionRequest;

	    protected override void NetworkStart()
	    {
		    base.NetworkStart();

		    networkObject.UpdateInterval = 5;

		    // Changes raised locally by GameSave are pushed to the other peers through the
		    // Send…RPC methods at the end of this class.
		    GameSave.onSetProgressBoolWorldFromRPC += SendSetProgressBoolWorldRPC;
		    GameSave.onSetProgressFloatWorldFromRPC += SendSetProgressFloatWorldRPC;
		    GameSave.onSetProgressStringWorldFromRPC += SendSetProgressStringWorldRPC;
		    GameSave.onSetProgressIntWorldFromRPC += SendSetProgressIntWorldRPC;

		    GameSave.onAddCoins += SendAddCoinsRPC;
		    GameSave.onAddOrbs += SendAddOrbsRPC;
		    GameSave.onAddTickets += SendAddTicketsRPC;
	    }

	    void Update ()
	    {
		    // Nothing runs until the network object, a current world and the DayCycle singleton
		    // all exist.
		    if (networkObject == null || SingletonBehaviour<GameSave>.Instance.CurrentWorld == null || !SingletonBehaviour<DayCycle>.Instance)
			    return;

		    if (!networkObject.IsOwner)
		    {
			    // Non-owners take day, hour and minute from the network, keep their own year and
			    // month, and set seconds to zero. This is skipped while time is not incrementing
			    // or a cutscene runs. Example: networked 14, 9, 30 in a local March gives March
			    // 14, 09:30:00.
			    if (SingletonBehaviour<DayCycle>.Instance.IncrementTime && !Cutscene.Active && !Cutscene.WithinMultipartCutscene)
			    {
				    SingletonBehaviour<GameSave>.Instance.CurrentWorld.time = new DateTime(SingletonBehaviour<GameSave>.Instance.CurrentWorld.time.Year,
					    SingletonBehaviour<GameSave>.Instance.CurrentWorld.time.Month,
					    networkObject.day,
					    networkObject.hour,
					    networkObject.minute,
					    0,
					    DateTimeKind.Utc).ToUniversalTime();
			    }
		    }
		    else
		    {
			    // Only a changed value marks its field dirty, so an unchanged minute sends
			    // nothing.
			    networkObject.day = SingletonBehaviour<GameSave>.Instance.CurrentWorld.time.Day;
			    networkObject.hour = SingletonBehaviour<GameSave>.Instance.CurrentWorld.time.Hour;
			    networkObject.minute = SingletonBehaviour<GameSave>.Instance.CurrentWorld.time.Minute;
		    }
	    }

	    public override void SetProgressBoolWorld(RpcArgs args)
	    {
		    MainThreadManager.Run(() =>
		    {
			    // C# evaluates arguments left to right, so the key is read before the value,
			    // matching the send order.
			    SingletonBehaviour<GameSave>.Instance.SetProgressBoolWorld(args.GetNext<string>(), args.GetNext<bool>(), false);
		    });
	    }
	    public override void SetProgressFloatWorld(RpcArgs args)
	    {
		    MainThreadManager.Run(() =>
		    {
			    SingletonBehaviour<GameSave>.Instance.SetProgressFloatWorld(args.GetNext<string>(), args.GetNext<float>(), false);
		    });
	    }
	    public override void SetProgressStringWorld(RpcArgs args)
	    {
		    MainThreadManager.Run(() =>
		    {
			    SingletonBehaviour<GameSave>.Instance.SetProgressStringWorld(args.GetNext<string>(), args.GetNext<string>(), false);
		    });
	    }
	    public override void SetProgressIntWorld(RpcArgs args)
	    {
		    MainThreadManager.Run(() =>
		    {
			    SingletonBehaviour<GameSave>.Instance.SetProgressIntWorld(args.GetNext<string>(), args.GetNext<int>(), false);
		    });
	    }
	    public override void AddCoins(RpcArgs args)
	    {
		    MainThreadManager.Run(() =>
		    {
				    uint id = args.GetNext<uint>();
			    int count = args.GetNext<int>();
			    // Floating text shows only for another live player in the same scene as this peer,
			    // 3 units above its graphics. The save is updated even when the id is unknown.
			    if (SingletonBehaviour<NetworkGameManager>.Instance.players.TryGetValue(id, out Player player) && player)
			    {
				    if (player != Player.Instance)
				    {
					    if (player.GetComponent<NetworkPlayer>().CurrentScene == ScenePortalManager.ActiveSceneIndex)
					    {
						    FloatingTextManager.Instance.SpawnFloatingGoldText(count, player.Graphics.transform.position + new Vector3(0, 3, 0));
					    }
				    }
			    }

			    SingletonBehaviour<GameSave>.Instance.AddCoins(id, count, false, true);
		    });
	    }
	    public override void AddTickets(RpcArgs args)
	    {
		    MainThreadManager.Run(() =>
		    {
				    uint id = args.GetNext<uint>();
			    int count = args.GetNext<int>();
			    if (SingletonBehaviour<NetworkGameManager>.Instance.players.TryGetValue(id, out Player player) && player)
			    {
				    if (player != Player.Instance)
				    {
					    if (player.GetComponent<NetworkPlayer>().CurrentScene == ScenePortalManager.ActiveSceneIndex)
					    {
						    FloatingTextManager.Instance.SpawnFloatingTicketsText(count, player.Graphics.transform.position + new Vector3(0, 3, 0));
					    }
				    }
			    }

			    SingletonBehaviour<GameSave>.Instance.AddTickets(id, count, false, true);
		    });
	    }
	    public override void AddOrbs(RpcArgs args)
	    {
		    MainThreadManager.Run(() =>
		    {
				    uint id = args.GetNext<uint>();
			    int count = args.GetNext<int>();
			    if (SingletonBehaviour<NetworkGameManager>.Instance.players.TryGetValue(id, out Player player) && player)
			    {
				    if (player != Player.Instance)
				    {
					    if (player.GetComponent<NetworkPlayer>().CurrentScene == ScenePortalManager.ActiveSceneIndex)
					    {
						    FloatingTextManager.Instance.SpawnFloatingOrbsText(count, player.Graphics.transform.position + new Vector3(0, 3, 0));
					    }
				    }
			    }

			    SingletonBehaviour<GameSave>.Instance.AddOrbs(id, count, false, true);
		    });
	    }

	    /// <summary>
	    /// Sent only to the server, which decides in RequestFunction whether to accept.
	    /// </summary>
	    public void SendRequestFunction(ushort requestID, string request)
	    {
		    MainThreadManager.Run(() =>
		    {
			    networkObject.SendRpc(RPC_REQUEST_FUNCTION, Receivers.Server, requestID, request);
		    });
	    }

	    public override void RequestFunction(RpcArgs args)
	    {
		    // Only the server handles requests, and only request id 1 is acted on.
		    if (networkObject.IsServer)
		    {
			    MainThreadManager.Run(() =>
			    {
					    ushort requestID = args.GetNext<ushort>();
				    string request = args.GetNext<string>();

				    if (requestID == 1)
				    {
					    // Treats request as a world bool key. The first request for an unset key
					    // sets it and gets an accept sent back to that sender alone; later
					    // requests for the same key get no reply.
					    if (!SingletonBehaviour<GameSave>.Instance.GetProgressBoolWorld(request))
					    {
						    SingletonBehaviour<GameSave>.Instance.SetProgressBoolWorld(request, true, true);
						    networkObject.SendRpc(args.Info.SendingPlayer, RPC_ACCEPT_FUNCTION_REQUEST, requestID);
					    }
				    }
			    });
		    }
	    }

	    public override void AcceptFunctionRequest(RpcArgs args)
	    {
		    MainThreadManager.Run(() =>
		    {
			    // The null-conditional call skips the callback when nobody has subscribed.
			    onAcceptFunctionRequest?.Invoke(args.GetNext<ushort>());
		    });
	    }

	    public void SendSetProgressBoolWorldRPC(string progress, bool value)
	    {
		    // Receivers.Others sends to every peer but this one; otherwise this peer's own handler
		    // would run SetProgressBoolWorld locally too.
		    networkObject.SendRpc(RPC_SET_PROGRESS_BOOL_WORLD, Receivers.Others, progress, value);
	    }
	    public void SendSetProgressFloatWorldRPC(string progress, float value)
	    {
		    networkObject.SendRpc(RPC_SET_PROGRESS_FLOAT_WORLD, Receivers.Others, progress, value);
	    }
	    public void SendSetProgressStringWorldRPC(string progress, string value)
	    {
		    networkObject.SendRpc(RPC_SET_PROGRESS_STRING_WORLD, Receivers.Others, progress, value);
	    }
	    public void SendSetProgressIntWorldRPC(string progress, int value)
	    {
		    networkObject.SendRpc(RPC_SET_PROGRESS_INT_WORLD, Receivers.Others, progress, value);
	    }
	    /// <summary>
	    /// playerID travels first, so AddCoins on the receiver reads it before the count.
	    /// </summary>
	    public void SendAddCoinsRPC(uint playerID, int coins)
	    {
		    networkObject.SendRpc(RPC_ADD_COINS, Receivers.Others, playerID, coins);
	    }
	    public void SendAddTicketsRPC(uint playerID, int coins)
	    {
		    networkObject.SendRpc(RPC_ADD_TICKETS, Receivers.Others, playerID, coins);
	    }
	    public void SendAddOrbsRPC(uint playerID, int coins)
	    {
		    networkObject.SendRpc(RPC_ADD_ORBS, Receivers.Others, playerID, coins);
	    }
	}
}
