// Stand-in for Odin Inspector (Sirenix): SerializedScriptableObject (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sirenix.OdinInspector
{
	public abstract partial class SerializedScriptableObject : ScriptableObject
	{
	}
}
