// Stand-in for Quantum Console (QFSW): QuantumConsole, the in-game console; text submitted to it raises onSentText.
using System;

namespace QFSW.QC
{
	public partial class QuantumConsole : MonoBehaviour
	{
		public static QuantumConsole Instance { get; private set; }
		public virtual bool GenerateCommands { get; set; }
		public virtual bool IsActive { get; private set; }
		public event Action<string> onSentText;

		protected virtual void Awake()
		{
			if (Instance == null) Instance = this;
		}

		protected virtual void OnDestroy()
		{
			if (Instance == this) Instance = null;
		}

		/// <summary>Sets the console up again; it builds its command table when GenerateCommands is on.</summary>
		public virtual void Initialize() { }

		public virtual void Activate() => IsActive = true;
		public virtual void Deactivate() => IsActive = false;

		/// <summary>Submits a line as a player types it in the console.</summary>
		public virtual void InvokeCommand(string command) => onSentText?.Invoke(command);

		/// <summary>Shows a player's line in the console log; the stand-in prints it.</summary>
		public virtual void LogPlayerText(string text) => Debug.Log(text);
	}
}
