// Stand-in for Quantum Console (QFSW): QuantumConsole (skeleton; members the game calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace QFSW.QC
{
	public partial class QuantumConsole : MonoBehaviour
	{
		public static QuantumConsole Instance { get; set; }
		public virtual bool GenerateCommands { get; set; }
		public virtual bool IsActive { get; set; }
		public virtual void Initialize() { throw new System.NotImplementedException(); }
		public virtual void Deactivate() { throw new System.NotImplementedException(); }
		public virtual void LogPlayerText(string text) { throw new System.NotImplementedException(); }
		public event Action<string> onSentText;
	}
}
