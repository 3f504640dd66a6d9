// Stand-in for Odin Inspector (Sirenix): InlinePropertyAttribute: the members the game uses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sirenix.OdinInspector
{
	public partial class InlinePropertyAttribute : Attribute
	{
	}
}
