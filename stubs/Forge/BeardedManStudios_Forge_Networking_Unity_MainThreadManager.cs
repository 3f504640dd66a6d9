// Stand-in for Forge networking: MainThreadManager, running queued actions on the engine's frames
// and ticking the in-process networkers each frame.
using System;
using System.Collections.Generic;

namespace BeardedManStudios.Forge.Networking.Unity
{
	public partial class MainThreadManager : MonoBehaviour
	{
		public enum UpdateType
		{
			FixedUpdate,
			Update,
		}

		public static MainThreadManager Instance { get; private set; }

		private static readonly List<Action> updateActions = new List<Action>();
		private static readonly List<Action> fixedActions = new List<Action>();

		static MainThreadManager()
		{
			StandIn.FrameUpdate += () => { NetWorker.TickAll(); RunQueued(updateActions); };
			StandIn.FixedStep += () => RunQueued(fixedActions);
		}

		/// <summary>Makes sure the frame hooks are in place (the static constructor does it).</summary>
		internal static void Hook() { }

		private void Awake()
		{
			if (Instance == null)
				Instance = this;
		}

		/// <summary>Queues the action for the next Update (of this frame, if the frame's Update messages are not over yet).</summary>
		public static void Run(Action action) { Run(action, UpdateType.Update); }

		public static void Run(Action action, UpdateType updateType)
		{
			(updateType == UpdateType.FixedUpdate ? fixedActions : updateActions).Add(action);
		}

		private static void RunQueued(List<Action> queue)
		{
			// Actions queued while these run wait for the next frame.
			Action[] actions = queue.ToArray();
			queue.Clear();
			foreach (Action action in actions)
			{
				// As in the engine's own messages, a failing action is logged and the others still run.
				try { action(); }
				catch (Exception e) { UnityEngine.Debug.LogException(e); }
			}
		}
	}
}
