// Stand-in for the Unity engine: MonoBehaviour (messages, coroutines and Invoke, run by StandIn's frame loop).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal long sequence;
		internal int executionOrder;

		internal override void ResetForClone(GameObject go)
		{
			base.ResetForClone(go);
			awoken = false;
			started = false;
		}

		/// <summary>The object became active in the hierarchy: Awake once, then OnEnable if enabled.</summary>
		internal void Activate()
		{
			if (!awoken)
			{
				awoken = true;
				StandIn.Send(this, "Awake");
			}
			if (enabledFlag && !destroyed && gameObject.activeInHierarchy) StandIn.Send(this, "OnEnable");
		}

		internal void Deactivate(bool wasActive)
		{
			if (wasActive && awoken && enabledFlag) StandIn.Send(this, "OnDisable");
			StandIn.StopCoroutines(this);
		}

		internal void EnabledChanged(bool value)
		{
			if (!awoken) Activate();
			else StandIn.Send(this, value ? "OnEnable" : "OnDisable");
		}

		internal void SendDestroy()
		{
			if (awoken) StandIn.Send(this, "OnDestroy");
			StandIn.StopCoroutines(this);
			StandIn.CancelInvokes(this, null);
		}

		public virtual Coroutine StartCoroutine(IEnumerator routine) { return StandIn.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName)
		{
			var method = StandIn.FindMessage(GetType(), methodName);
			// A name with no matching method gives null and nothing is logged, whereas Unity logs
			// an error saying the coroutine could not be started.
			return method == null ? null : StartCoroutine(method.Invoke(this, null) as IEnumerator);
		}
		public virtual void StopCoroutine(Coroutine routine) { StandIn.StopCoroutine(routine); }
		public virtual void StopAllCoroutines() { StandIn.StopCoroutines(this); }
		public virtual void Invoke(string methodName, float time) { StandIn.AddInvoke(this, methodName, time, 0f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { StandIn.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { StandIn.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { StandIn.CancelInvokes(this, methodName); }
		public bool IsInvoking(string methodName) { return StandIn.IsInvoking(this, methodName); }
		public static void print(object message) { Debug.Log(message); }
	}
}
