// Stand-in for Quantum Console (QFSW): QuantumConsoleProcessor (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace QFSW.QC
{
	public static partial class QuantumConsoleProcessor
	{
		public static void ClearCommandTable() { throw new System.NotImplementedException(); }
	}
}
