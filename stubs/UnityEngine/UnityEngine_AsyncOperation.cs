// Stand-in for the Unity engine: AsyncOperation, finished by the frame loop a frame or two after it starts.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class AsyncOperation : YieldInstruction
	{
		int framesLeft;
		Action onDone;
		bool done;
		float currentProgress;
		Action<AsyncOperation> completedHandlers;

		internal AsyncOperation() { }

		/// <summary>Queues the operation: its work runs at the end of the frame in which framesLeft reaches zero.</summary>
		internal AsyncOperation Begin(int frames, Action work)
		{
			framesLeft = frames;
			onDone = work;
			StandIn.AddOperation(this);
			return this;
		}

		internal bool Tick()
		{
			if (--framesLeft > 0 || !allowSceneActivation)
			{
				currentProgress = 0.9f;
				return false;
			}
			onDone?.Invoke();
			done = true;
			currentProgress = 1f;
			completedHandlers?.Invoke(this);
			return true;
		}

		public virtual bool isDone { get { return done; } }
		public virtual float progress { get { return currentProgress; } }
		public bool allowSceneActivation { get; set; } = true;
		public event Action<AsyncOperation> completed
		{
			add { if (done) value(this); else completedHandlers += value; }
			remove { completedHandlers -= value; }
		}
	}
}
