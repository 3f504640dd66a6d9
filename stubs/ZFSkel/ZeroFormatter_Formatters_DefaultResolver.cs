// Stand-in for ZeroFormatter: DefaultResolver (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZeroFormatter.Formatters
{
	public partial class DefaultResolver : ITypeResolver
	{
	}
}
