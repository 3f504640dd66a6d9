// Stand-in for ZeroFormatter: ITypeResolver (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZeroFormatter.Formatters
{
	public partial interface ITypeResolver
	{
	}
}
