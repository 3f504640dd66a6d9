// Stand-in for Steamworks.NET: AppId_t (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Steamworks
{
	public partial struct AppId_t
	{
		public AppId_t(uint value) { }
	}
}
