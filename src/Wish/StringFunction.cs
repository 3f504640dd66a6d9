using System;
using System.Collections;
using System.Collections.Generic;

namespace Wish
{
	/// <summary>
	/// Lets a string be computed when it is needed, not fixed in advance.
	/// </summary>
	public delegate string StringFunction();
}
