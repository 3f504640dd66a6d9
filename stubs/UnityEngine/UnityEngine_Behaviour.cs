// Stand-in for the Unity engine: Behaviour, a component that can be enabled and disabled.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Behaviour : Component
	{
		internal bool enabledFlag = true;

		public virtual bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (this is MonoBehaviour mb && !destroyed && gameObject.activeInHierarchy) mb.EnabledChanged(value);
			}
		}
		public virtual bool isActiveAndEnabled { get { return enabledFlag && !destroyed && gameObject.activeInHierarchy; } }
	}
}
