// Stand-in for the Unity engine: AsyncOperation (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class AsyncOperation : YieldInstruction
	{
		public virtual bool isDone { get; set; }
		public virtual float progress { get; set; }
		public event Action<AsyncOperation> completed;
	}
}
