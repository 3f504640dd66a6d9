// Stand-in for Odin Inspector (Sirenix): SerializedScriptableObject: the members the game uses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sirenix.OdinInspector
{
	public abstract partial class SerializedScriptableObject : ScriptableObject
	{
	}
}
